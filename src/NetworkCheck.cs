/*
 * Shows uiGameObject whenever the platform reports no internet reachability and hides it
 * otherwise. It polls every kontrolleInSekunden seconds after a one-second delay.
 */
using UnityEngine;

public class NetworkCheck : MonoBehaviour
{
    public GameObject uiGameObject;
    public float kontrolleInSekunden = 2f;

    private void Awake()
    {
        uiGameObject.SetActive(false);

        // The interval is read once here, so later changes to kontrolleInSekunden take effect only
        // after InvokeRepeating is restarted.
        InvokeRepeating("CheckInternetNetwork", 1f, kontrolleInSekunden);
    }

    private void CheckInternetNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            uiGameObject.SetActive(true);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            uiGameObject.SetActive(false);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            uiGameObject.SetActive(false);
        }
    }
}

/*
 * Hides the first child on start and shows it again after sec seconds, 3 by default.
 */
using UnityEngine;

public class WaitToActive : MonoBehaviour
{
    [Header("Ab wieviel Sekunden soll es eingeblendet werden")]
    public float sec = 3;

    GameObject childGameObject;

    void Start()
    {
        childGameObject = gameObject.transform.GetChild(0).gameObject;
        // An already inactive child is left as is; it is switched on after the delay either way.
        if (childGameObject.activeInHierarchy)
        {
            childGameObject.SetActive(false);
        }
        Invoke("LateCall", sec);
    }

    void LateCall()
    {
        childGameObject.SetActive(true);
    }
}

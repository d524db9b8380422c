/*
 * Reports to K1SprungManagerHydrogen when the main camera crosses the reference object's height,
 * calling PlusboxenUnterhalObderhalb only when the side changes.
 */
using UnityEngine;

public class CameraUntenTrigger : MonoBehaviour
{
    public Transform referenceObject; //Referanz Objeckt
    public bool unterhalb = true; //Kamera
    public K1SprungManagerHydrogen k1SprungManager;

    void Update()
    {
        // The unterhalb flag makes each crossing fire once; equal heights change nothing.
        if (referenceObject != null && Camera.main.transform.position.y < referenceObject.position.y && unterhalb == false)
        {
            unterhalb = true;
            k1SprungManager.PlusboxenUnterhalObderhalb(unterhalb);
        }
        else if (referenceObject != null && Camera.main.transform.position.y > referenceObject.position.y && unterhalb == true)
        {
            unterhalb = false;
            k1SprungManager.PlusboxenUnterhalObderhalb(unterhalb);
        }
    }
}

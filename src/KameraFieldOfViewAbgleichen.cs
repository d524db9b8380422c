/*
 * Copies the parent camera's field of view onto the camera on this object every frame.
 */
using UnityEngine;

public class KameraFieldOfViewAbgleichen : MonoBehaviour
{
    public Camera ParentCamera;
    Camera dieseCamera;

    void Start()
    {
        dieseCamera = GetComponent<Camera>();
    }
    // Update is called once per frame
    void Update()
    {
        dieseCamera.fieldOfView = ParentCamera.fieldOfView;
    }
}

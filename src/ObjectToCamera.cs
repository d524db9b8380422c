/*
 * Turns the object every frame to face the main camera, looking it up again when missing.
 */
using UnityEngine;

public class ObjectToCamera : MonoBehaviour
{

    private Camera camera;

    void Start()
    {
        camera = Camera.main;
    }

    void Update()
    {

        if(camera == null)
        {
            camera = Camera.main;
        }

        transform.LookAt(camera.transform);
    }
}

using UnityEngine;

public class ObjectToCameraY : MonoBehaviour
{
    private Camera camera;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {

        if (camera == null)
        {
            camera = Camera.main;
        }

        // Y-axis only
        Vector3 upwards = Vector3.up;
        // Cross(up, Cross(up, f)) is minus the horizontal part of f. E.g. camera forward (0,0,1)
        // gives (0,0,-1), so the object faces the camera and stays upright. Looking straight up or
        // down gives a zero vector.
        transform.rotation = Quaternion.LookRotation(Vector3.Cross(upwards, Vector3.Cross(upwards, camera.transform.forward)), upwards);

    }
}

using UnityEngine;

public class ObjectToCameraZ : MonoBehaviour
{
    private Camera camera;

    // Start is called before the first frame update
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

        // rotate around the Y-axis only
        Vector3 upwards = Vector3.up;
        // Same rotation: minus the camera's horizontal forward. E.g. (1,0,0) gives (-1,0,0),
        // keeping the object upright and facing the camera.
        transform.rotation = Quaternion.LookRotation(Vector3.Cross(upwards, Vector3.Cross(upwards, camera.transform.forward)), upwards);
    }
}

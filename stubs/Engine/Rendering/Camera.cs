// Engine stand-in for Unity's Camera: a perspective camera at its transform that maps screen points (pixels of
// Screen.width x Screen.height, z the depth in front of the camera) to world points and rays, and back.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Camera.main is the first enabled camera tagged MainCamera.
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // Half the height of the view at depth 1 (fieldOfView is the vertical angle).
        float HalfHeight => System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        Vector3 ScreenToLocal(Vector3 p)
        {
            float h = HalfHeight;
            return new Vector3((2f * p.x / pixelWidth - 1f) * h * aspect * p.z, (2f * p.y / pixelHeight - 1f) * h * p.z, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * ScreenToLocal(position);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight;
            return new Vector3((local.x / (local.z * h * aspect) + 1f) * 0.5f * pixelWidth,
                (local.y / (local.z * h) + 1f) * 0.5f * pixelHeight, local.z);
        }

        // The ray starts on the near plane and goes through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 along = transform.rotation * ScreenToLocal(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position + along * nearClipPlane, along);
        }
    }
}

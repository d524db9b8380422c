// Part of the engine stand-in for Unity's Camera: the perspective mapping between screen points (pixels from
// the bottom left of the Screen, z the depth along the view) and the world, from the camera's transform and
// vertical fieldOfView.
namespace UnityEngine
{
    public partial class Camera
    {
        float HalfHeight => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        static float Aspect => (float)Screen.width / Screen.height;

        // The view-space point at the given depth under the screen point.
        Vector3 ViewPoint(Vector3 screen, float depth) => new Vector3(
            (2f * screen.x / Screen.width - 1f) * HalfHeight * Aspect * depth,
            (2f * screen.y / Screen.height - 1f) * HalfHeight * depth,
            depth);

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation * ViewPoint(pos, 1f));

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * ViewPoint(position, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (v.x / (v.z * HalfHeight * Aspect) + 1f) / 2f * Screen.width,
                (v.y / (v.z * HalfHeight) + 1f) / 2f * Screen.height,
                v.z);
        }
    }
}

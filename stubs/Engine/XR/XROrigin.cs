// Engine stand-in for the XR Core Utilities' XR Origin: the rig that holds the AR camera (set in the scene).
namespace Unity.XR.CoreUtils
{
    public class XROrigin : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Camera Camera { get; set; }
    }
}

// Engine stand-in for AR Foundation's sample ARKit coaching overlay: the guide that asks the user to move the
// device; this machine shows none, so turning it on or off changes nothing.
namespace UnityEngine.XR.ARFoundation.Samples
{
    public class ARKitCoachingOverlay : MonoBehaviour
    {
        public void ActivateCoaching(bool animated) { }
        public void DisableCoaching(bool animated) { }
    }
}

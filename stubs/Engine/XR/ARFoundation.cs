// Engine stand-in for AR Foundation (a device): the AR session and its origin. The session reports the
// state it is told (a test or the start may set it); checking availability finds AR ready.
using System.Collections;

namespace UnityEngine.XR.ARFoundation
{
    public enum ARSessionState { None, Unsupported, CheckingAvailability, NeedsInstall, Installing, Ready, SessionInitializing, SessionTracking }

    public class ARSession : MonoBehaviour
    {
        public static ARSessionState state { get; set; } = ARSessionState.None;

        public static IEnumerator CheckAvailability()
        {
            if (state == ARSessionState.None) state = ARSessionState.Ready;
            yield break;
        }

        public void Reset() { if (state > ARSessionState.Ready) state = ARSessionState.SessionInitializing; }
    }

    public class ARSessionOrigin : MonoBehaviour { }
}

namespace UnityEngine.XR.ARSubsystems
{
    public enum TrackableType { None = 0, PlaneWithinPolygon = 1, PlaneWithinBounds = 2, PlaneWithinInfinity = 4, PlaneEstimated = 8, Planes = 15, FeaturePoint = 16, Image = 32, Face = 64, AllTypes = -1 }
}

// Stand-in for the Lean Touch package (Lean.Touch, Lean.Common): the fingers on the screen, a finger filter,
// the twist gesture and the drag, pinch and twist components that src/ switches on and off.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean.Touch
{
    // A finger on the screen: where it is now and where it was the frame before.
    public class LeanFinger
    {
        public Vector2 ScreenPosition;
        public Vector2 LastScreenPosition;
        public bool StartedOverGui;
    }

    // The touch screen is a device: no finger is on it unless a test puts one there.
    public class LeanTouch : MonoBehaviour
    {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
    }

    [Serializable]
    public class LeanFingerFilter
    {
        public bool IgnoreStartedOverGui = true;
        public LeanFingerFilter() { }
        public LeanFingerFilter(bool ignoreStartedOverGui) { IgnoreStartedOverGui = ignoreStartedOverGui; }

        // The fingers on the screen, less those that started over the GUI when the filter ignores them.
        public List<LeanFinger> UpdateAndGetFingers(bool ignoreUpFingers = false) =>
            LeanTouch.Fingers.Where(f => !(IgnoreStartedOverGui && f.StartedOverGui)).ToList();
    }

    public static class LeanGesture
    {
        // How far the fingers turned about their centre since the last frame, in degrees (counter-clockwise
        // positive), averaged over the fingers; fewer than two fingers make no twist.
        public static float GetTwistDegrees(List<LeanFinger> fingers)
        {
            if (fingers == null || fingers.Count < 2) return 0f;
            Vector2 center = Vector2.zero, lastCenter = Vector2.zero;
            foreach (var f in fingers) { center += f.ScreenPosition; lastCenter += f.LastScreenPosition; }
            center /= fingers.Count; lastCenter /= fingers.Count;
            float sum = 0f; int n = 0;
            foreach (var f in fingers)
            {
                Vector2 a = f.LastScreenPosition - lastCenter, b = f.ScreenPosition - center;
                if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f) continue;
                sum += Mathf.Atan2(a.x * b.y - a.y * b.x, Vector2.Dot(a, b)) * Mathf.Rad2Deg;
                n++;
            }
            return n > 0 ? sum / n : 0f;
        }
    }

    public class LeanDragTranslate : MonoBehaviour { }
    public class LeanDragTranslateAlong : MonoBehaviour { }
    public class LeanPinchScale : MonoBehaviour { }
    public class LeanTwistRotateAxis : MonoBehaviour { }
}

namespace Lean.Common
{
    public class LeanSelectable : MonoBehaviour { }
    public class LeanConstrainScale : MonoBehaviour { }
}

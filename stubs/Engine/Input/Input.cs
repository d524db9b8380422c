// Engine stand-in for Unity's input: mouse, keys, axes and touches. This machine has no input device of its own:
// the host sets the touches, the wheel and touch support; no key, button or axis is ever pressed, the mouse stays at 0.

namespace UnityEngine
{
    public enum KeyCode { None = 0, Return = 13, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, O = 111, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];

        static Input()
        {
            PlayerLoop.resets.Add(() => { touches = new Touch[0]; mouseScrollDelta = Vector2.zero; touchSupported = false; });
        }

        public static Vector3 mousePosition => Vector3.zero;
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool touchSupported { get; set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static float GetAxis(string axisName) => 0f;

        // For the host: the touches of the frames that follow.
        public static void SetTouches(params Touch[] current) => touches = current ?? new Touch[0];
    }
}

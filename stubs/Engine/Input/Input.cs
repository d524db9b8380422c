// Engine stand-in for Unity's input: mouse, keys, axes and touches. This machine has no input device of its own:
// the start or a test sets the state (the Set… members, for the host); a key or button pressed is "down" for the
// frame that follows and held until it is released.
using System.Collections.Generic;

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
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touches = new Touch[0];

        static Input()
        {
            PlayerLoop.frameHooks.Add(pressed.Clear);
            PlayerLoop.resets.Add(() =>
            {
                held.Clear(); pressed.Clear(); axes.Clear(); touches = new Touch[0];
                mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero; touchSupported = false;
            });
        }

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool touchSupported { get; set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        // For the host: presses (true) or releases (false) a key or mouse button.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressed.Add(key);
            else if (!down) held.Remove(key);
        }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetTouches(params Touch[] current) => touches = current ?? new Touch[0];
    }
}

// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode: the engine can't run here; the host sets the device state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, BackQuote = 96 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Device state for the current frame, as the host set it through the Set... methods. Held keys,
    /// buttons and mouse buttons stay held until the host releases them; their Down/Up states last
    /// exactly the one frame in which the held state changed. Touches last one frame: set them again
    /// for every frame they should be seen.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>();
        static readonly HashSet<object> heldLastFrame = new HashSet<object>();
        static readonly HashSet<object> down = new HashSet<object>();
        static readonly HashSet<object> up = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        static Touch[] nextTouches;
        static string[] joysticks = new string[0];
        static Vector3 mousePositionLastFrame;
        static Vector3 mouseDelta;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetButton(string buttonName) => held.Contains(Button(buttonName));
        public static bool GetButtonDown(string buttonName) => down.Contains(Button(buttonName));
        public static bool GetButtonUp(string buttonName) => up.Contains(Button(buttonName));

        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);

        /// <summary>
        /// The axis value the host set (no smoothing), 0 when unset; "Mouse X" and "Mouse Y" are the mouse's
        /// movement since the last frame, in pixels times the input manager's default sensitivity of 0.1.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x * 0.1f : axisName == "Mouse Y" ? mouseDelta.y * 0.1f
            : axisName != null && axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];

        public static string[] GetJoystickNames() => (string[])joysticks.Clone();

        // ---- host side ----

        public static void SetKey(KeyCode key, bool pressed) => Set(key, pressed);
        public static void SetButton(string buttonName, bool pressed) => Set(Button(buttonName), pressed);
        public static void SetMouseButton(int button, bool pressed) => Set(button, pressed);
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        /// <summary>The touches of the next frame (or of the current one, when called during a frame).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            if (EngineLoop.InFrame) touchList = (Touch[])touches.Clone();
            else nextTouches = (Touch[])touches.Clone();
        }
        public static void SetJoystickNames(params string[] names) { joysticks = (string[])names.Clone(); }

        static void Set(object control, bool pressed)
        {
            if (pressed) held.Add(control); else held.Remove(control);
        }

        static string Button(string name) => "button:" + name;

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (object c in held) if (!heldLastFrame.Contains(c)) down.Add(c);
            foreach (object c in heldLastFrame) if (!held.Contains(c)) up.Add(c);
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            touchList = nextTouches ?? new Touch[0];
            nextTouches = null;
            mouseDelta = mousePosition - mousePositionLastFrame;
            mousePositionLastFrame = mousePosition;
        }

        internal static void Reset()
        {
            held.Clear(); heldLastFrame.Clear(); down.Clear(); up.Clear(); axes.Clear();
            touchList = new Touch[0];
            nextTouches = null;
            joysticks = new string[0];
            mousePosition = mousePositionLastFrame = mouseDelta = Vector3.zero;
        }
    }
}

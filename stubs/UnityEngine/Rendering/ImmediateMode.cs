// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUILayoutOption, Event, EventType), Gizmos and QualitySettings: the engine can't run here; nothing is drawn, but the values set are kept, and the texts of the last GUI pass are listed for the host.
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, Layout = 8 }

    /// <summary>The GUI event being handled in OnGUI. Host-side: set current (default: a Layout event).</summary>
    public sealed class Event
    {
        public static Event current { get; set; } = new Event();

        public EventType type { get; set; } = EventType.Layout;
        /// <summary>Pointer position in GUI coordinates (origin top-left).</summary>
        public Vector2 mousePosition { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) wordWrap = other.wordWrap; }

        public bool wordWrap { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(float width) { this.width = width; }
        internal readonly float width;
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;

        public static void Label(Rect position, string text) { Shown.Add(text); }

        /// <summary>The texts of the labels, buttons and toggles drawn in this GUI pass, in order.</summary>
        internal static readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();
        /// <summary>Host-side: what the last GUI pass drew, as "label", "[button]" and "[x] toggle".</summary>
        public static string[] LastShown { get; internal set; } = new string[0];
    }

    /// <summary>
    /// Layout calls draw nothing. Buttons and toggles react to the host: Click(text) makes the next
    /// Button or Toggle with that text report a click (a toggle flips), once.
    /// </summary>
    public static class GUILayout
    {
        private static string pendingClick;

        /// <summary>Host-side: clicks the next GUILayout Button or Toggle whose text is this.</summary>
        public static void Click(string text) { pendingClick = text; }

        private static bool Clicked(string text)
        {
            if (pendingClick == null || pendingClick != text || !GUI.enabled) return false;
            pendingClick = null;
            return true;
        }

        public static bool Button(string text, params GUILayoutOption[] options) => Show("[" + text + "]") && Clicked(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Button(text, options);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Show((value ? "[x] " : "[ ] ") + text) && Clicked(text) ? !value : value;
        public static void Label(string text, params GUILayoutOption[] options) { Show(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Show(text); }

        private static bool Show(string text)
        {
            GUI.Shown.Add(text);
            return true;
        }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption(expand ? -1f : 0f);
        public static GUILayoutOption Width(float width) => new GUILayoutOption(width);
    }

    /// <summary>Low-level line drawing: nothing is drawn.</summary>
    public static class GL
    {
        public const int LINE_STRIP = 2;

        public static void Begin(int mode) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void End() { }
    }

    /// <summary>Editor scene-view drawing: nothing is drawn; colour and matrix are kept.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }

    /// <summary>Graphics quality values, kept as set (defaults of a high setting).</summary>
    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; } = 2;
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static bool softParticles { get; set; } = true;
        public static bool realtimeReflectionProbes { get; set; } = true;

        private static int qualityLevel = 2;
        /// <summary>The index of the quality preset in use (host setting; default 2).</summary>
        public static int GetQualityLevel() => qualityLevel;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { qualityLevel = index; }
    }
}

using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.DebugMenu
{
    /// <summary>
    /// A debug menu drawn with the immediate-mode GUI: the back-quote key opens and closes it, and
    /// while it is open the subclass draws its entries in DrawContent every GUI pass.
    /// </summary>
    public class DebugMenuBaseGUIService : IService
    {
        private const KeyCode TOGGLE_KEY = KeyCode.BackQuote;

        private bool visible;

        public GUIStyle buttonStyle { get; private set; }

        public DebugMenuBaseGUIService(UnityCallbackService unityCallbackService)
        {
            buttonStyle = new GUIStyle();
            unityCallbackService.UpdateEvent += CheckToggle;
            unityCallbackService.GUIEvent += OnGUI;
        }

        private void CheckToggle()
        {
            if (Input.GetKeyDown(TOGGLE_KEY))
            {
                visible = !visible;
            }
        }

        private void OnGUI()
        {
            if (!visible)
            {
                return;
            }
            GUILayout.BeginVertical("box");
            DrawContent();
            GUILayout.EndVertical();
        }

        protected virtual void DrawContent()
        {
        }

        public bool Button(string text)
        {
            return GUILayout.Button(text, buttonStyle);
        }

        /// <summary>
        /// A button in its own text colour; expand stretches it across the menu, spacing leaves room
        /// above it.
        /// </summary>
        public bool Button(string text, Color textColor, bool expand, float spacing)
        {
            GUILayout.Space(spacing);
            Color previous = GUI.color;
            GUI.color = textColor;
            bool clicked = GUILayout.Button(text, buttonStyle, GUILayout.ExpandWidth(expand));
            GUI.color = previous;
            return clicked;
        }

        public void BeginCategory(string title)
        {
            GUILayout.BeginVertical("box");
            GUILayout.Label(title, buttonStyle);
        }

        public void EndCategory()
        {
            GUILayout.EndVertical();
        }
    }
}

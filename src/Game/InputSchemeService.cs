using System;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The way the player gives moves: swipes, mouse clicks or a controller. The choice can be kept
    /// in the player prefs; until one is kept, swipes are used.
    /// </summary>
    public class InputSchemeService : IService
    {
        private const string PREFS_KEY = "InputScheme";

        public enum InputScheme
        {
            Swipe,
            Mouse,
            Controller
        }

        public event Action<InputScheme> InputSchemeChangedEvent;

        private InputScheme? currentInputScheme;

        public InputScheme CurrentInputScheme
        {
            get
            {
                if (currentInputScheme == null)
                {
                    currentInputScheme = (InputScheme)PlayerPrefs.GetInt(PREFS_KEY, (int)InputScheme.Swipe);
                }
                return currentInputScheme.Value;
            }
        }

        /// <summary>
        /// Listeners hear of every change; save keeps the choice for later runs.
        /// </summary>
        public void SetInputScheme(InputScheme scheme, bool save = false)
        {
            bool changed = scheme != CurrentInputScheme;
            currentInputScheme = scheme;
            if (save)
            {
                PlayerPrefs.SetInt(PREFS_KEY, (int)scheme);
            }
            if (changed && InputSchemeChangedEvent != null)
            {
                InputSchemeChangedEvent(scheme);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Named macros over mixer parameters: a macro's weight (0..1) places each of its parameters
    /// between its value at weight 0 and its value at weight 1.
    /// </summary>
    public class AudioMixerMacroMapping : ScriptableObject
    {
        [Serializable]
        public class ParameterRange
        {
            public string Parameter;
            public float ValueAtZero;
            public float ValueAtOne;
        }

        [Serializable]
        public class Macro
        {
            public string MacroID;
            [Range(0f, 1f)] public float DefaultWeight;
            public List<ParameterRange> Parameters;
        }

        [SerializeField] private List<Macro> macros;
        [SerializeField] private float blendDuration;

        public List<Macro> Macros { get { return macros; } }

        /// <summary>
        /// Seconds a macro takes to move its whole range.
        /// </summary>
        public float BlendDuration { get { return blendDuration; } }
    }
}

/*
 * A serialized list of popup configurations. Each one pairs identifiers with a theme ID, which is
 * PopupThemes.ANY unless set, and a flow layer state machine.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Fenralor.Utils.Flow
{
    /// <summary>
    /// The popup configurations of the app (Resources/PopupConfigurationLibrary).
    /// </summary>
    public class PopupConfigurationLibrary : ScriptableObject, IPopupConfigurationLibrary
    {
        [Serializable]
        public class PopupConfiguration : IPopupConfiguration
        {
            [SerializeField]
            private string[] identifiers;

            [SerializeField]
            private string themeID = PopupThemes.ANY;

            [SerializeField]
            private StateMachineData flowLayer;

            public string[] Identifiers { get { return identifiers; } }
            public string ThemeID { get { return themeID; } }
            public StateMachineData FlowLayer { get { return flowLayer; } }
        }

        [SerializeField]
        private List<PopupConfiguration> configuration = new List<PopupConfiguration>();

        /// <summary>
        /// Builds a new array on each read, so callers cannot change the list through it; the
        /// configuration objects themselves are shared.
        /// </summary>
        public IPopupConfiguration[] Configuration { get { return configuration.ToArray(); } }
    }
}

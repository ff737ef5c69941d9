using Fenralor.Utils.Services;
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace Game
{
    /// <summary>
    /// One-off component for selecting a tutorial based on the current input scheme.
    /// Subscribes to input scheme change events.
    /// </summary>
    public class InputSchemeTutorialSelector : MonoBehaviour
    {
        [SerializeField]
        private InputSchemePopUp[] inputSchemePopups;
        [SerializeField]
        private Localize localize;

        private InputSchemeService inputSchemeService;

        /// <summary>
        /// Sub in to dependencies
        /// </summary>
        public void InjectDependencies(InputSchemeService inputSchemeService)
        {
            // The term is applied before subscribing so the tutorial matches the current scheme at
            // once.
            OnInputSchemeChanged(inputSchemeService.CurrentInputScheme);

            this.inputSchemeService = inputSchemeService;
            this.inputSchemeService.InputSchemeChangedEvent += OnInputSchemeChanged;
        }

        protected void OnDestroy()
        {
            // This throws if InjectDependencies was never called, because the service field would
            // still be null.
            this.inputSchemeService.InputSchemeChangedEvent -= OnInputSchemeChanged;
        }

        private void OnInputSchemeChanged(InputSchemeService.InputScheme newScheme)
        {
            // The first entry for the scheme wins. With no match, the current term is left
            // unchanged.
            for (int i = 0; i < inputSchemePopups.Length; i++)
            {
                //use the selected term based on input scheme.
                if(inputSchemePopups[i].inputScheme == newScheme)
                {
                    localize.SetTerm(inputSchemePopups[i].term);
                    return;
                }
            }
        }

        [Serializable]
        public struct InputSchemePopUp
        {
            public InputSchemeService.InputScheme inputScheme;
            public string term;
        }
    }
}

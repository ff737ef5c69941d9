/*
 * Node action that, on activation, sets the mixer macro named by macroID to the inspector weight,
 * limited to 0–1 in the editor by Range. InjectDependencies must supply the service before
 * OnActivate runs.
 */
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
    public class SetAudioMixerMacroWeight : Action
    {
        [SerializeField]
        private string macroID;
        [SerializeField]
        [Range(0, 1)]
        private float weight;
        private AudioMixerMacroService audioMixerMacroService;

        public void InjectDependencies(AudioMixerMacroService audioMixerMacroService)
        {
            this.audioMixerMacroService = audioMixerMacroService;
        }

        public override void OnActivate()
        {
            base.OnActivate();

            audioMixerMacroService.SetMacroWeight(macroID, weight);
        }
    }
}

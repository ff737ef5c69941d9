using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Moves each macro's weight toward the weight last asked for, frame by frame, and writes the
    /// macro's parameters to the mixer.
    /// </summary>
    public class AudioMixerMacroService : IService
    {
        private readonly AudioMixerMacroMapping mapping;
        private readonly AudioMixerService mixerService;
        private readonly Dictionary<string, float> weights = new Dictionary<string, float>();
        private readonly Dictionary<string, float> targets = new Dictionary<string, float>();

        public AudioMixerMacroService(AudioMixerMacroMapping mapping, AudioMixerService mixerService, UnityCallbackService callbackService, CoroutineService coroutineService)
        {
            this.mapping = mapping;
            this.mixerService = mixerService;
            foreach (var macro in mapping.Macros)
            {
                // Weight and target start at the default, and the mixer is set at once rather than
                // waiting for the first Update.
                weights[macro.MacroID] = targets[macro.MacroID] = macro.DefaultWeight;
                Apply(macro);
            }
            callbackService.UpdateEvent += Update;
        }

        /// <summary>
        /// An unknown macro is reported and ignored.
        /// </summary>
        public void SetMacroWeight(string macroID, float weight)
        {
            if (!targets.ContainsKey(macroID))
            {
                Debug.LogWarning("[AudioMixerMacroService] No macro " + macroID);
                return;
            }
            // Targets stay in 0 to 1. The log fires only when the target changes.
            weight = Mathf.Clamp01(weight);
            if (targets[macroID] != weight)
            {
                Debug.Log("[Audio] Mixer macro " + macroID + " -> " + weight);
            }
            targets[macroID] = weight;
        }

        private void Update()
        {
            // A fraction of the full 0 to 1 range per frame, in unscaled time so blending
            // continues while time is paused. Example: BlendDuration 0.5 and a 0.016 s frame give
            // step 0.032, so a full swing takes 0.5 s. A duration of 0 or less jumps in one frame.
            float step = mapping.BlendDuration > 0f ? Time.unscaledDeltaTime / mapping.BlendDuration : 1f;
            foreach (var macro in mapping.Macros)
            {
                float weight = weights[macro.MacroID];
                // MoveTowards lands exactly on the target, so this exact comparison ends the
                // blend.
                if (weight != targets[macro.MacroID])
                {
                    weights[macro.MacroID] = Mathf.MoveTowards(weight, targets[macro.MacroID], step);
                    Apply(macro);
                }
            }
        }

        private void Apply(AudioMixerMacroMapping.Macro macro)
        {
            foreach (var range in macro.Parameters)
            {
                // Example: a range of -80 to 0 at weight 0.25 gives -60.
                mixerService.SetFloat(range.Parameter, Mathf.Lerp(range.ValueAtZero, range.ValueAtOne, weights[macro.MacroID]));
            }
        }
    }
}

/*
 * On activation, loads each listed audio implementation resource by its GUID string and asks the
 * audio service for an instance by that asset's name. InjectDependencies must run before
 * activation.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.NodeCore;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class LoadAudioImplAction : Action
	{
		[SerializeField, GUIDResource(typeof(AudioImpl))]
		List<string> audioImplementations;
        private AudioService audioService;

		public void InjectDependencies(AudioService audioService)
        {
            this.audioService = audioService;
        }

        public override void OnActivate()
        {
            base.OnActivate();

			for (int i = 0; i < audioImplementations.Count; i++)
			{
				audioService.GetOrCreate(StringExtensions.Load<AudioImpl>(audioImplementations[i]).name);
			}
		}
	}
}

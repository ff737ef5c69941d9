/*
 * Plays a footstep sound for each footstep event on the global event bus, chosen by the surface
 * the step lands on. The destination in the event's navigation info must identify its surface, and
 * then the first matching entry in the player's surface table plays once. Subscribes in Init and
 * unsubscribes in OnCleanup.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class FootstepAudioImpl : AudioImpl
    {
        [SerializeField]
        private PlayerSurfaceInteractionAudio playerSurfaceInteractionAudio;

        private GlobalEvents globalEvents;

        public override bool ReadyForCleanup => false;

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            globalEvents.Subscribe<FootstepEvent>(OnFootstep);
        }

        public override void OnCleanup()
        {
            base.OnCleanup();

            globalEvents.Unsubscribe<FootstepEvent>(OnFootstep);
		}

		private void OnFootstep(FootstepEvent evt)
        {
            if (evt.InteractionInfo == null) return;

            var navigationInfo = evt.InteractionInfo.Get<SurfaceNavigationInfo>();
            if (navigationInfo == null) return;

            // Destinations that don't identify a surface give no sound.
            var surface = navigationInfo.Destination as ISurfaceIdentifiable;
            if (surface != null)
            {
                if (TryPlayAudio(playerSurfaceInteractionAudio.SurfaceAudios, surface.SurfaceIdentifier, evt))
                    return;
            }
        }

        /// <summary>
        /// Returns true after playing the first entry for that surface and false when no entry
        /// matches; if two entries share a surface, only the earlier one ever plays.
        /// </summary>
        private bool TryPlayAudio(SurfaceAudio[] surfaceAudios, SurfaceIdentifiers surfaceInteractionType, IInteractionEvent surfaceInteractionEvt)
        {
            for (int i = 0; i < surfaceAudios.Length; i++)
            {
                var surfaceAudio = surfaceAudios[i];
                if (surfaceAudio.SurfaceType == surfaceInteractionType)
                {
                    channeledAudio.TryPlay(surfaceAudio.AudioAsset, null, 1.0f, 1.0f);
                    return true;
                }
            }
            return false;
        }
    }
}

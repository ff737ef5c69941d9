/*
 * Listens for break-surface events on the global event bus and plays at most one sound per event,
 * chosen by whether a tool was used and by the surface type. Bare-handed breaks look up the
 * player's table. Tool breaks first find tool entries that match the tool's runtime type, then
 * look for the surface within them. It subscribes in Init and unsubscribes in OnCleanup, so the
 * two must pair up.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class BreakableAudioImpl : AudioImpl
    {
        [SerializeField]
        private ObjectBreakableInteractionAudio[] objectBreakableInteractionAudio;
        [SerializeField]
        private PlayerBreakableInteractionAudio playerBreakableInteractionAudio;

        private GlobalEvents globalEvents;

        /// <summary>
        /// Fixed at false, so this implementation never reports itself ready for cleanup.
        /// </summary>
        public override bool ReadyForCleanup => false;

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);

            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            globalEvents.Subscribe<BreakSurfaceEvent>(OnBreakableInteraction);
        }

        public override void OnCleanup()
        {
            base.OnCleanup();

            globalEvents.Unsubscribe<BreakSurfaceEvent>(OnBreakableInteraction);
		}

		private void OnBreakableInteraction(BreakSurfaceEvent evt)
        {
            // Events without interaction info or without breakable info are ignored rather than
            // treated as errors.
            if (evt.InteractionInfo == null) return;

            var breakableInfo = evt.InteractionInfo.Get<BreakableInfo>();
            if (breakableInfo == null) return;

            if (breakableInfo.ToolUsed == null)
            {
                for (int i = 0; i < playerBreakableInteractionAudio.BreakableAudios.Length; i++)
                {
                    var breakableAudio = playerBreakableInteractionAudio.BreakableAudios[i];
                    if (breakableAudio.Surface == breakableInfo.SurfaceType)
                    {
                        channeledAudio.TryPlay(breakableAudio.AudioAsset, null, 1.0f, 1.0f);
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < objectBreakableInteractionAudio.Length; i++)
                {
                    var toolAudio = objectBreakableInteractionAudio[i];
                    // A tool entry whose surfaces don't include this one does not end the search;
                    // later tool entries of a matching type are still tried, and the first surface
                    // hit wins.
                    if (toolAudio.Tool.IsOfType(breakableInfo.ToolUsed.GetType()))
                    {
                        for (int j = 0; j < toolAudio.BreakableAudios.Length; j++)
                        {
                            var breakableAudio = toolAudio.BreakableAudios[j];
                            if (breakableAudio.Surface == breakableInfo.SurfaceType)
                            {
                                channeledAudio.TryPlay(breakableAudio.AudioAsset, null, 1.0f, 1.0f);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Plays sounds for every interaction event seen on the global event bus. Each event is matched by
 * type against the general table and, when the player's current model prefab has an entry, against
 * that character's voice table too. Unlike the surface-based players, every matching entry plays,
 * so one event can start several sounds.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using System;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class EventAudioImpl : AudioImpl
    {
        [SerializeField]
        private CharacterVoiceEventAudio[] voiceEventAudios;
        [SerializeField]
        private GeneralEventAudio[] eventAudio;

        private GlobalEvents globalEvents;
        private Player player;

        public override bool ReadyForCleanup => false;

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);

            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            player = GlobalServiceLocator.Instance.Get<Player>();
            globalEvents.SubscribeToAnyEvent(OnAnyEvent);
        }

        public override void OnCleanup()
        {
            base.OnCleanup();

            globalEvents.UnsubscribeToAnyEvent(OnAnyEvent);
		}

		private void OnAnyEvent(object e)
        {
            IInteractionEvent interactEvt = e as IInteractionEvent;
            // Any event that is not an interaction event is dropped, since the handler receives
            // every event type.
            if (interactEvt == null) return;

            // With no model or prefab, or no entry for it, no voice table is used and only the
            // general table plays.
            var voiceEvent = (player.Model != null && player.Model.Prefab != null) ? voiceEventAudios.FirstOrDefault(vea => vea.Graphic == player.Model.Prefab) : null;

            if (voiceEvent != null)
            {
                PlayEventAudio(interactEvt, voiceEvent.EventAudios);
            }

            PlayEventAudio(interactEvt, eventAudio);
        }

        private void PlayEventAudio(IInteractionEvent interactionEvent, GeneralEventAudio[] eventAudios)
        {
            foreach (var entry in eventAudios)
            {
                if (entry.Event.IsOfType(interactionEvent.GetType()))
                {
                    channeledAudio.TryPlay(entry.AudioAsset, null, 1.0f, 1.0f);
                }
            }
        }

        [Serializable]
        public class CharacterVoiceEventAudio
        {
            [SerializeField]
            public GameObject Graphic;
            [SerializeField]
            public GeneralEventAudio[] EventAudios;
        }
    }
}

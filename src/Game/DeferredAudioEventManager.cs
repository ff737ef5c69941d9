/*
 * Collects UI audio event names and, on the next UpdateEvent, raises one UIAudioEvent per distinct
 * name, then detaches. For example, calling Invoke with "click" twice and "hover" once before that
 * update gives two events. Dispose detaches OnUpdate if an update is still pending.
 */
namespace Game
{
    using System;
    using System.Collections.Generic;
    using Fenralor.Utils;
    using Fenralor.Utils.Events;

    public class DeferredAudioEventManager : IDisposable
    {
        private GlobalEvents globalEvents;
        private UnityCallbackService callbackService;
        private HashSet<string> audioEventStrings = new HashSet<string>();

        public DeferredAudioEventManager(GlobalEvents globalEvents, UnityCallbackService callbackService)
        {
            this.globalEvents = globalEvents;
            this.callbackService = callbackService;
        }

        public void Dispose()
        {
            callbackService.UpdateEvent -= OnUpdate;
        }

        public void Invoke(string audioEventType)
        {
            if (audioEventStrings.Contains(audioEventType) == false)
            {
                audioEventStrings.Add(audioEventType);
                // Removing before adding keeps OnUpdate attached only once.
                this.callbackService.UpdateEvent -= OnUpdate;
                this.callbackService.UpdateEvent += OnUpdate;
            }
        }

        private void OnUpdate()
        {
            foreach (var item in audioEventStrings)
            {
                globalEvents.Invoke(new UIAudioEvent(item, 0, null));
            }
            // Clearing the set lets the same name be queued again for a later frame.
            audioEventStrings.Clear();
            this.callbackService.UpdateEvent -= OnUpdate;
        }
    }
}

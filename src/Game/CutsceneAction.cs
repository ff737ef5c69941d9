/*
 * Node action that plays a cutscene sequence when activated. While the action is active, it relays
 * every event on its communication channel to the global event bus.
 */
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
	public class CutsceneAction : Fenralor.Utils.NodeCore.Action
	{
		[SerializeField]
		[GUIDResource(typeof(CutsceneSequence))]
		private string cutsceneResource;

		private GlobalEvents globalEvents;
		private CoroutineService coroutineService;
		private IEventDispatcher communicationChannel;
		private CutsceneSequence sequence;


		public void InjectDependencies(GlobalEvents globalEvents, CoroutineService coroutineService, IEventDispatcher communicationChannel)
		{
			this.globalEvents = globalEvents;
			this.coroutineService = coroutineService;
			this.communicationChannel = communicationChannel;
		}

		public override void OnActivate()
		{
			base.OnActivate();

			// With no resource set, the action ends at once by sending a cutscene-end event with
			// no sequence.
			if (string.IsNullOrEmpty(cutsceneResource))
			{
				communicationChannel.Invoke(new CutsceneEndEvent(null));
			}
			else
			{
				// Subscribed before the sequence runs, so events it sends on the channel are
				// forwarded globally from the start.
				communicationChannel.SubscribeToAnyEvent(BroadcastCutsceneEvents);
				
				// Instantiate runs a copy, so the loaded asset itself is not changed.
				sequence = Instantiate(cutsceneResource.Load<CutsceneSequence>());
				globalEvents.Invoke(new CutsceneEvent(sequence, true));
				
				sequence.Run(coroutineService, communicationChannel);
			}
		}
		
		public override void OnDeactivate()
		{
			base.OnDeactivate();
			communicationChannel.UnsubscribeToAnyEvent(BroadcastCutsceneEvents);
		}
		
		private void BroadcastCutsceneEvents(object evt)
		{
			// Re-sent under the event's runtime type so global subscribers to that exact type
			// receive it.
			globalEvents.Invoke(evt.GetType(), evt);
		}
	}
}

/*
 * Translates string-tagged animation events into typed events on the shared GlobalEvents bus and
 * attaches the InteractionInfo of the most recent command to each one. Start subscribes to both
 * animation events and PerformCommandEvent, and Stop must remove both with the same handlers. Each
 * PerformCommandEvent replaces the remembered interaction info. Every later animation event, until
 * the next command, is published with that info and then reported back to it by name.
 */
using UnityEngine;
using System;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;

namespace Game
{
	public class AnimationEventInterpreterService : IScopedService
	{
		private readonly GlobalEvents globalEvents;
		/// <summary>
		/// Null until the first PerformCommandEvent arrives, so events fired before any command
		/// carry a null InteractionInfo.
		/// </summary>
		private InteractionInfo lastInteractionInfo;

		public AnimationEventInterpreterService(GlobalEvents globalEvents)
		{
			this.globalEvents = globalEvents;
		}

		public void Start()
		{
			globalEvents.Subscribe<AnimationEventWrapper>(OnAnimationEvent);
			globalEvents.Subscribe<PerformCommandEvent>(OnPerformCommandEvent);
		}
		
		public void Stop()
		{
			globalEvents.Unsubscribe<AnimationEventWrapper>(OnAnimationEvent);
			globalEvents.Unsubscribe<PerformCommandEvent>(OnPerformCommandEvent);
		}

		private void OnAnimationEvent(AnimationEventWrapper evt)
		{
			// Matching is exact and case-sensitive; an unknown name falls to default and publishes
			// nothing.
			switch (evt.stringParameter)
			{
			case "FootStep":
				globalEvents.Invoke(new FootstepEvent(lastInteractionInfo));
				break;
			case "Push":
				globalEvents.Invoke(new PushEvent(lastInteractionInfo));
				break;
			case "Pull":
				globalEvents.Invoke(new PullEvent(lastInteractionInfo));
				break;
			case "Break":
				globalEvents.Invoke(new BreakSurfaceEvent(lastInteractionInfo));
				break;
			case "Climb":
				globalEvents.Invoke(new ClimbEvent(lastInteractionInfo));
				break;
			case "EnterWater":
                globalEvents.Invoke(new EnterWaterEvent(lastInteractionInfo));
                break;
			case "ExitWater":
                globalEvents.Invoke(new ExitWaterEvent(lastInteractionInfo));
                break;
            case "PickupTool":
                globalEvents.Invoke(new PickupToolEvent(lastInteractionInfo));
                break;
            case "DropTool":
                globalEvents.Invoke(new DropToolEvent(lastInteractionInfo));
                break;
            // Electrocution is the one case published without the interaction info.
            case "Electrocute":
                globalEvents.Invoke(new ElectrocutionEvent());
                break;
            case "SwitchOn":
                globalEvents.Invoke(new SwitchOnEvent(lastInteractionInfo));
                break;
            case "SwitchOff":
                globalEvents.Invoke(new SwitchOffEvent(lastInteractionInfo));
                break;
			case "Impact":
				globalEvents.Invoke(new ImpactEvent(lastInteractionInfo));
                break;
			case "SlideStart":
				globalEvents.Invoke(new SlideStartEvent(lastInteractionInfo));
                break;
			case "SlideStop":
				globalEvents.Invoke(new SlideStopEvent(lastInteractionInfo));
                break;
			case "EnterVehicle":
				globalEvents.Invoke(new EnterVehicleEvent(lastInteractionInfo));
                break;
			case "ExitVehicle":
				globalEvents.Invoke(new ExitVehicleEvent(lastInteractionInfo));
                break;
			default:
				break;
			}
			
			// This runs for every string, including names the switch ignored, so the info sees
			// each raw event name in firing order.
			if (lastInteractionInfo != null)
			{
				lastInteractionInfo.EventWasFired(evt.stringParameter);
			}
		}

		private void OnPerformCommandEvent(PerformCommandEvent evt)
		{
			lastInteractionInfo = evt.InteractionInfo;
		}
	}
}

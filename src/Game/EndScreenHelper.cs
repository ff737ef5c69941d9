/*
 * Declares the small event types posted between game flow and UI, some as flow events and others
 * as plain bus events. Most carry no data and act purely as signals by their type. Only the
 * checkpoint and solution-selection events carry values, which are set once in their constructors.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Game
{
	public class CheckpointActivatedEvent : Fenralor.Utils.Flow.FlowEvent
	{
		public CheckpointActivatedEvent(Node checkpointNode)
		{
			CheckpointNode = checkpointNode;
		}
		public Node CheckpointNode { get; private set; }
	}
	/// <summary>
	/// Published by AutoCommandAction when its command list is finished or skipped.
	/// </summary>
	public class CommandDoneEvent : Fenralor.Utils.Flow.FlowEvent
	{
		public CommandDoneEvent()
		{
			
		}
	}
	
	public class GoToAreaSelect : Fenralor.Utils.Flow.FlowEvent
	{
		public GoToAreaSelect()
		{
		}
	}	
	public class GoToChapterSelectEvent : Fenralor.Utils.Flow.FlowEvent
	{
	}
	public class GoToSettingsEvent : Fenralor.Utils.Flow.FlowEvent
	{
	}
	public class GoToStoreEvent : Fenralor.Utils.Flow.FlowEvent
	{
	}
	public class LevelStartAfterAdEvent : Fenralor.Utils.Events.IEvent
	{
	}
	public class LevelStartAfterPurchaseEvent : Fenralor.Utils.Events.IEvent
	{
	}
	public class LevelStartForFreeEvent : Fenralor.Utils.Events.IEvent
	{
	}
	public class LevelStartPaidEvent : Fenralor.Utils.Events.IEvent
	{
	}
	public class PayWallEvent : Fenralor.Utils.Events.IEvent
	{
	}
	public class PlayEvent : Fenralor.Utils.Flow.FlowEvent
	{
	}
	public class PlayerDiedEvent : Fenralor.Utils.Events.IEvent
	{
		public PlayerDiedEvent()
		{
		}
	}
	public class ReloadEvent : Fenralor.Utils.Flow.FlowEvent
	{
		public ReloadEvent()
		{
		}
	}
	public class SolutionSelectEvent : Fenralor.Utils.Flow.FlowEvent
	{
		/// <summary>
		/// Stores the given list reference as is, so later changes to that list show through
		/// Solution.
		/// </summary>
		public SolutionSelectEvent(string name, List<HintEntry> solution)
		{
			Name = name;
			Solution = solution;
		}
		public string Name { get; private set; }
		public List<HintEntry> Solution { get; private set; }
	}
	public class TakeScreenshotEvent : Fenralor.Utils.Events.IEvent
	{
	}  
	public class TrailerButtonClickedEvent : Fenralor.Utils.Events.IEvent
	{
	}
	
	
	public class WaitingForInputEvent : Fenralor.Utils.Flow.FlowEvent
	{
	}
}

/*
 * Defines fixed command-type names and the hint event record for one player move: its command
 * type, where the player stood, and optional target, icon and interactable positions. A missing
 * optional position is stored as a sentinel of 20000 on every axis instead of null, so all fields
 * stay plain Vector3. HasIcon and HasPlayerTarget test for that sentinel. CompareTo decides
 * whether two such records describe the same step.
 */
using Fenralor.Utils.Events;
using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// CompareTo checks CommandType with case-sensitive ordinal string equality, so two entries
	/// spelled differently never match.
	/// </summary>
	public static class CommandConstants
	{
		public static readonly string GATHER_DATA_COMMAND = "GatherDataCommand";
		public static readonly string SWIM_COMMAND = "SwimCommand";
		public static readonly string MOVE_VEHICLE_COMMAND = "MoveVehicleCommand" ;
		public static readonly string PULL_COMMAND = "PullCommand" ;
		public static readonly string CLIMB_COMMAND = "ClimbCommand" ;
		public static readonly string EXIT_WATER_COMMAND = "ExitWaterCommand" ;
		public static readonly string TRAVERSE_STAIRS_COMMAND = "TraverseStairsCommand" ;
		public static readonly string IGNITE_COMMAND = "IgniteCommand" ;
		public static readonly string PICK_UP_COMMAND = "PickUpCommand" ;
		public static readonly string WALK_COMMAND = "WalkCommand" ;
		public static readonly string EXIT_VEHICLE_COMMAND = "ExitVehicleCommand" ;
		public static readonly string ENTER_STAIRS_COMMAND = "EnterStairsCommand" ;
		public static readonly string EXIT_STAIRS_COMMAND = "ExitStairsCommand" ;
		public static readonly string PUSH_COMMAND = "PushCommand" ;
		public static readonly string TOOL_HIT_COMMAND = "ToolHitCommand" ;
		public static readonly string SWITCH_COMMAND = "SwitchCommand" ;
		public static readonly string SWITCH_LEFT_COMMAND = "SwitchLeftCommand" ;
		public static readonly string SWITCH_RIGHT_COMMAND = "SwitchRightCommand" ;
		public static readonly string FALL_COMMAND = "FallCommand" ;
		public static readonly string ENTER_WATER_COMMAND = "EnterWaterCommand" ;
		public static readonly string ENTER_VEHICLE_COMMAND = "EnterVehicleCommand" ;
		public static readonly string DROP_ITEM_COMMAND = "DropItemCommand";
	}

	[Serializable]
	public class HintEntry : IEvent
	{
        [SerializeField]
        public string CommandType;
        [SerializeField]
        public Vector3 positionPlayerCurrent;
        [SerializeField]
        public Vector3 positionPlayerTarget;
        [SerializeField]
        public Vector3 positionIcon;
        [SerializeField]
        public Vector3 positionOfInteractable;
		
        public HintEntry(string commandType, Vector3 positionPlayerCurrent, Vector3? positionPlayerTarget = null, Vector3? positionIcon = null, Vector3? positionOfInteractable = null)
        {
            this.CommandType = commandType;
            this.positionPlayerCurrent = positionPlayerCurrent;
            // Example: omitting the target stores (20000, 20000, 20000), whose x fails the
            // below-19999 test in HasPlayerTarget.
            this.positionPlayerTarget = positionPlayerTarget == null ? Vector3.one * 20000 : positionPlayerTarget.Value;
            this.positionIcon = positionIcon == null ? Vector3.one * 20000 : positionIcon.Value;
			this.positionOfInteractable = positionOfInteractable == null ? Vector3.one * 20000 : positionOfInteractable.Value;
        }
		
        /// <summary>
        /// The 19999 threshold sits just under the sentinel, so a supplied position whose x is
        /// 19999 or more also reads as absent.
        /// </summary>
        public bool HasIcon { get { return positionIcon.x < 19999; } }
        public bool HasPlayerTarget { get { return positionPlayerTarget.x < 19999; } }
		
		/// <summary>
		/// Despite its name, this returns an equality result, not an ordering. It requires the same
		/// command type, and the current, target and interactable positions each within 0.1 units;
		/// the icon position is not compared. Two entries that both lack a target hold the same
		/// sentinel at distance 0, so they still match. An entry with a real target near the origin
		/// and one without are tens of thousands of units apart and do not match.
		/// </summary>
		public bool CompareTo(HintEntry other) {
            if(this.CommandType != other.CommandType) {
                return false;
            }
			// Example: (0,0,0) and (0.05,0,0.05) are about 0.07 apart and pass, while points 0.2
			// apart fail.
			if(Vector3.Distance(positionPlayerCurrent, other.positionPlayerCurrent) > 0.1f) {
                return false;
            }
            if(Vector3.Distance(positionPlayerTarget, other.positionPlayerTarget) > 0.1f) {
                return false;
            }
            if(Vector3.Distance(positionOfInteractable, other.positionOfInteractable) > 0.1f) {
                return false;
            }
            return true;
		}
	}
}

/*
 * Passes specifications and the ID offset to the simple scheduler base, and answers false to every
 * completed-objective notification.
 */
using System.Collections.Generic;
using Fenralor.Utils.Events;
using Fenralor.Utils.Objectives;
using UnityEngine;

namespace Game
{
	public class MissionObjectiveScheduler: SimpleObjectiveScheduler
	{
		public MissionObjectiveScheduler(List<ObjectiveSpecification> specifications, int offsetID)
		:base(specifications, offsetID)
		{
		}

		public override bool OnObjectiveCompleted(Objective completedObjective)
		{
			return false;
		}
	}
}

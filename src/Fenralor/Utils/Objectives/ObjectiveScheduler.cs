using System;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Data;
using UnityEngine;

namespace Fenralor.Utils.Objectives
{
	/// <summary>
	/// Data of one objective: the Objective type to create and its target value. The scheduler gives
	/// it its unique identifier.
	/// </summary>
	[Serializable]
	public class ObjectiveSpecification
	{
		[SerializeField, TypeDropdown(typeof(Objective))]
		private string typeName;

		[SerializeField]
		private float targetValue;

		public int UniqueIdentifier { get; internal set; }
		public Type Type { get { return typeName.LoadType(); } }
		public float TargetValue { get { return targetValue; } }
	}

	/// <summary>
	/// Hands out every specification it was given, each once, numbered from offsetID in list order.
	/// </summary>
	public class SimpleObjectiveScheduler : IObjectiveScheduler
	{
		private readonly List<ObjectiveSpecification> specifications;

		public SimpleObjectiveScheduler(List<ObjectiveSpecification> specifications, int offsetID)
		{
			this.specifications = specifications;
			for (int i = 0; i < specifications.Count; i++)
			{
				specifications[i].UniqueIdentifier = offsetID + i;
			}
		}

		public List<ObjectiveSpecification> GetNextObjectives(List<Objective> currentObjectives, List<int> claimedIds)
		{
			return specifications.Where(s => !claimedIds.Contains(s.UniqueIdentifier)
				&& !currentObjectives.Any(o => o.UniqueIdentifier == s.UniqueIdentifier)).ToList();
		}

		public virtual bool OnObjectiveClaimed(Objective claimedObjective)
		{
			return false;
		}

		/// <summary>
		/// True: the completion is handled, so the collection asks for the next objectives.
		/// </summary>
		public virtual bool OnObjectiveCompleted(Objective completedObjective)
		{
			return true;
		}

		/// <summary>
		/// Nothing to clear: which specifications are handed out follows from the objectives alone.
		/// </summary>
		public virtual void ForceReset()
		{
		}

		public IEnumerable<ObjectiveSpecification> EnumerateAllSpecifications()
		{
			return specifications;
		}

		public ObjectiveSpecification GetSpecificationForObjective(int uniqueIdentifier)
		{
			return specifications.Find(s => s.UniqueIdentifier == uniqueIdentifier);
		}
	}
}

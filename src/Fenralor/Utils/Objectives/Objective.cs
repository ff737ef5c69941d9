using Fenralor.Utils.Events;

namespace Fenralor.Utils.Objectives
{
	/// <summary>
	/// One goal of an objective collection. Subclasses listen on eventChannel between StartTracking
	/// and StopTracking and move CurrentValue towards TargetValue; Completed, once set, stays set until
	/// the collection is reset. A completed objective is awarded (claimed) once.
	/// </summary>
	public class Objective
	{
		protected IEventDispatcher eventChannel;

		private ObjectiveCollection owner;
		private float currentValue;
		private bool completed;

		public int UniqueIdentifier { get; private set; }
		public string TypeIdentifier { get { return GetType().Name; } }
		public float TargetValue { get; private set; }
		public bool Awarded { get; private set; }

		/// <summary>
		/// CurrentValue over TargetValue, not clamped (a move budget overspent gives more than 1).
		/// </summary>
		public float Progress
		{
			get { return TargetValue > 0f ? CurrentValue / TargetValue : (Completed ? 1f : 0f); }
		}

		public float CurrentValue
		{
			get { return currentValue; }
			protected set
			{
				if (currentValue == value) return;
				currentValue = value;
				owner.OnProgress(this);
			}
		}

		public bool Completed
		{
			get { return completed; }
			protected set
			{
				bool newlyCompleted = value && !completed;
				completed = value;
				if (newlyCompleted) owner.OnCompleted(this);
			}
		}

		public void Award()
		{
			if (!Completed || Awarded) return;
			Awarded = true;
			owner.OnClaimed(this);
		}

		public void ForceComplete()
		{
			Completed = true;
		}

		protected virtual void StartTracking() { }
		protected virtual void StopTracking() { }

		internal void Setup(ObjectiveSpecification specification, IEventDispatcher eventChannel, ObjectiveCollection owner)
		{
			UniqueIdentifier = specification.UniqueIdentifier;
			TargetValue = specification.TargetValue;
			this.eventChannel = eventChannel;
			this.owner = owner;
		}

		internal void Track(bool on)
		{
			if (on) StartTracking(); else StopTracking();
		}

		/// <summary>
		/// Sets the saved state without raising events; a full reset also clears the value.
		/// </summary>
		internal void Restore(bool completed, bool awarded)
		{
			this.completed = completed;
			Awarded = awarded;
			if (!completed) currentValue = 0f;
		}

		internal void ClearValue()
		{
			currentValue = 0f;
		}
	}
}

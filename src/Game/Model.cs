/*
 * Defines the event payloads passed over the game's event bus for command execution, environmental
 * hazards such as electricity, fire, explosions, leaks and lightning, animation-driven
 * interactions, and the start of environment execution. None of these types exposes a public
 * setter. PerformCommandEvent also adds a PlayerInfo component to the interaction info it wraps.
 * The interaction events all share one shape: each holds an InteractionInfo that
 * AnimationEventInterpreterService supplies from the last performed command.
 */
using Fenralor.Utils.Events;
using System.Collections.Generic;

namespace Game
{
    public class PerformCommandEvent : IEvent
    {
        /// <summary>
        /// The PlayerInfo is added to the caller's InteractionInfo object itself, so every holder
        /// of that info sees it; a null info is stored and nothing is added.
        /// </summary>
        public PerformCommandEvent(Player player, InteractionInfo interactionInfo)
        {
            InteractionInfo = interactionInfo;
            if (InteractionInfo != null)
            {
                InteractionInfo.AddInfoComponent(new PlayerInfo(player));
            }
        }

        public InteractionInfo InteractionInfo
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Start and stop events for electricity sources; each carries only the source reference.
    /// </summary>
    public class ElectrifierStartEvent : IEvent
    {
        public readonly IElectrifier Electrifier;

        public ElectrifierStartEvent(IElectrifier electrifier)
        {
            Electrifier = electrifier;
        }
    }

    public class ElectrifierStopEvent : IEvent
    {
        public readonly IElectrifier Electrifier;

        public ElectrifierStopEvent(IElectrifier electrifier)
        {
            Electrifier = electrifier;
        }
    }

    /// <summary>
    /// Unlike the electrifier pair, this pair names the object being electrified rather than the
    /// source.
    /// </summary>
    public class ElectrifyStartEvent : IEvent
    {
        public readonly IElectrifiable Electrifiable;

        public ElectrifyStartEvent(IElectrifiable electrifiable)
        {
            Electrifiable = electrifiable;
        }
    }

    public class ElectrifyStopEvent : IEvent
    {
        public readonly IElectrifiable Electrifiable;

        public ElectrifyStopEvent(IElectrifiable electrifiable)
        {
            Electrifiable = electrifiable;
        }
    }

    /// <summary>
    /// Flame start and stop events, keyed by the burning object.
    /// </summary>
    public class FlamesStartEvent : IEvent
    {
        public readonly IFlammable Flammable;

        public FlamesStartEvent(IFlammable flammable)
        {
            Flammable = flammable;
        }
    }

    public class FlamesStopEvent : IEvent
    {
        public readonly IFlammable Flammable;

        public FlamesStopEvent(IFlammable flammable)
        {
            Flammable = flammable;
        }
    }

    /// <summary>
    /// Single event with no stop counterpart, unlike the pairs above.
    /// </summary>
    public class ExplosionEvent : IEvent
    {
        public readonly IExplodeable Explodeable;

        public ExplosionEvent(IExplodeable explodeable)
        {
            Explodeable = explodeable;
        }
    }
	
	/// <summary>
	/// Leak events expose their payload as a get-only property rather than a readonly field, but
	/// are otherwise set once in the same way.
	/// </summary>
	public class LeakableStartLeakingEvent : IEvent
	{
		public LeakableStartLeakingEvent(ILeakable leaker)
		{
			Leaker = leaker;
		}
		
		public ILeakable Leaker { get; private set; }
	}
	
	public class LeakableStopLeakingEvent : IEvent
	{
		public LeakableStopLeakingEvent(ILeakable leaker)
		{
			Leaker = leaker;
		}
		
		public ILeakable Leaker { get; private set; }
	}

	/// <summary>
	/// Carries the Lightning instance the event concerns.
	/// </summary>
	public class LightningEvent : IEvent
	{
		public readonly Lightning Lightning;
		
		public LightningEvent(Lightning lightning)
		{
			this.Lightning = lightning;
		}
	}


	/// <summary>
	/// Interaction events keep the info passed in unchanged; it may be null when no command has
	/// been performed yet, so handlers need a null check.
	/// </summary>
	public class FootstepEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;
		
		public FootstepEvent(InteractionInfo interactionInfo)
		{ 
			this.interactionInfo = interactionInfo;
		}
		
		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}

	public class PushEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;
		
		public PushEvent(InteractionInfo interactionInfo)
		{ 
			this.interactionInfo = interactionInfo;
		}
		
		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}

	public class PullEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;
		
		public PullEvent(InteractionInfo interactionInfo)
		{ 
			this.interactionInfo = interactionInfo;
		}
		
		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}

	/// <summary>
	/// Published for the "Break" animation event name, which differs from the class name.
	/// </summary>
	public class BreakSurfaceEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;
		
		public BreakSurfaceEvent(InteractionInfo interactionInfo)
		{ 
			this.interactionInfo = interactionInfo;
		}
		
		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}
	/// <summary>
	/// Climb, water, tool, switch, impact, slide and vehicle events follow the same pattern, each
	/// published for the matching animation event name.
	/// </summary>
	public class ClimbEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;
		
		public ClimbEvent(InteractionInfo interactionInfo)
		{ 
			this.interactionInfo = interactionInfo;
		}
		
		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}
    public class EnterWaterEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public EnterWaterEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }
    public class ExitWaterEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public ExitWaterEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

    public class PickupToolEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public PickupToolEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

    public class DropToolEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public DropToolEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

	/// <summary>
	/// Published for the "Electrocute" animation event without any interaction info.
	/// </summary>
	public class ElectrocutionEvent : IEvent
	{
		public ElectrocutionEvent()
		{
			
		}
	}
    public class SwitchOnEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public SwitchOnEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

    public class SwitchOffEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public SwitchOffEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

	public class ImpactEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;

		public ImpactEvent(InteractionInfo interactionInfo)
		{
			this.interactionInfo = interactionInfo;
		}
		
		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}
    public class SlideStartEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public SlideStartEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

    public class SlideStopEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public SlideStopEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
    }

    public class EnterVehicleEvent : IInteractionEvent
    {
        private InteractionInfo interactionInfo;

        public EnterVehicleEvent(InteractionInfo interactionInfo)
        {
            this.interactionInfo = interactionInfo;
        }

        public InteractionInfo InteractionInfo
        {
            get { return interactionInfo; }
        }
	}
	public class ExitVehicleEvent : IInteractionEvent
	{
		private InteractionInfo interactionInfo;

		public ExitVehicleEvent(InteractionInfo interactionInfo)
		{
			this.interactionInfo = interactionInfo;
		}

		public InteractionInfo InteractionInfo
		{
			get { return interactionInfo; }
		}
	}

	/// <summary>
	/// Holds the same list the environment action uses; that action clears it on deactivation, so
	/// subscribers that keep the reference later see it empty.
	/// </summary>
	public class EnvironmentExecutionEvent : Fenralor.Utils.Events.IEvent
	{
		public EnvironmentExecutionEvent(List<IEnvironmentExecutor> environmentExecutors)
		{
			EnvironmentExecutors = environmentExecutors;
		}

		public List<IEnvironmentExecutor> EnvironmentExecutors { get; private set; }
	}
}

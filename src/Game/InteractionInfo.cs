using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// What a command did, as a bag of info components (who, where from and to, what was hit...)
    /// that listeners such as audio and effects look up by type.
    /// </summary>
    public class InteractionInfo
    {
        private readonly List<object> components = new List<object>();

        /// <summary>
        /// Raised with the name of each animation event fired while this interaction plays.
        /// </summary>
        public event Action<string> OnEventWasFired = delegate { };

        public void AddInfoComponent(object component)
        {
            components.Add(component);
        }

        public bool TryGet<T>(out T component)
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is T)
                {
                    component = (T)components[i];
                    return true;
                }
            }
            component = default(T);
            return false;
        }

        /// <summary>
        /// The first component of type T, or null when there is none.
        /// </summary>
        public T Get<T>()
        {
            T component;
            TryGet(out component);
            return component;
        }

        public void EventWasFired(string eventName)
        {
            OnEventWasFired(eventName);
        }
    }

    public class PlayerInfo
    {
        public PlayerInfo(Player player)
        {
            Player = player;
        }

        public Player Player { get; private set; }
    }

    public class SurfaceNavigationInfo
    {
        public SurfaceNavigationInfo(PuzzleElement source, PuzzleElement destination)
        {
            Source = source;
            Destination = destination;
        }

        public PuzzleElement Source { get; private set; }
        public PuzzleElement Destination { get; private set; }
    }

    public class ImpactInfo
    {
        public ImpactInfo(int impactLayer, bool playerImpact, PuzzleElement impactor, SurfaceIdentifiers surfaceIdentifier, Vector3 impactPosition)
        {
            ImpactLayer = impactLayer;
            PlayerImpact = playerImpact;
            Impactor = impactor;
            SurfaceIdentifier = surfaceIdentifier;
            ImpactPosition = impactPosition;
        }

        public int ImpactLayer { get; private set; }
        public bool PlayerImpact { get; private set; }
        public PuzzleElement Impactor { get; private set; }
        public SurfaceIdentifiers SurfaceIdentifier { get; private set; }
        public Vector3 ImpactPosition { get; private set; }
    }

    /// <summary>
    /// A tool gained (true) or dropped (false) during the interaction.
    /// </summary>
    public class ToolInfo
    {
        public ToolInfo(PuzzleElement tool, bool gained)
        {
            Tool = tool;
            Gained = gained;
        }

        public PuzzleElement Tool { get; private set; }
        public bool Gained { get; private set; }
    }

    public class PuzzleElementInteractionInfo
    {
        public PuzzleElementInteractionInfo(PuzzleElement interactable)
        {
            Interactable = interactable;
        }

        public PuzzleElement Interactable { get; private set; }
    }

    /// <summary>
    /// Something broken (or about to be), the surface it is made of and the tool used on it.
    /// </summary>
    public class BreakableInfo
    {
        public BreakableInfo(ICollectible tool, SurfaceIdentifiers surfaceType, PuzzleElement breakable = null)
        {
            ToolUsed = tool as PuzzleElement;
            SurfaceType = surfaceType;
            Breakable = breakable;
        }

        public PuzzleElement ToolUsed { get; private set; }
        public SurfaceIdentifiers SurfaceType { get; private set; }
        public PuzzleElement Breakable { get; private set; }
    }

    public class EnterVehicleInteractionInfo
    {
        public EnterVehicleInteractionInfo(IVehicleEntrance entrance)
        {
            Entrance = entrance;
        }

        public IVehicleEntrance Entrance { get; private set; }
    }

    public class ExitVehicleInteractionInfo
    {
        public ExitVehicleInteractionInfo(IVehicleEntrance entrance)
        {
            Entrance = entrance;
        }

        public IVehicleEntrance Entrance { get; private set; }
    }

    public class SwitchInteractionInfo
    {
        public SwitchInteractionInfo(IManipulableSwitch manipulatedSwitch)
        {
            Switch = manipulatedSwitch;
        }

        public IManipulableSwitch Switch { get; private set; }
    }

    public class GatherDataInteractionInfo
    {
        public GatherDataInteractionInfo(IDataPoint dataPoint)
        {
            DataPoint = dataPoint;
        }

        public IDataPoint DataPoint { get; private set; }
    }
}

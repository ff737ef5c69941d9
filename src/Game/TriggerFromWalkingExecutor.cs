/*
 * Sets pressure-plate triggers each environment step: a trigger is on exactly when a movable
 * stands on it or the player's current node is that trigger, and off otherwise. The trigger and
 * movable node lists are cached in the constructor, and Completed is always true, so the step
 * never waits.
 */
using System.Collections.Generic;
using System;

namespace Game
{
    /// <summary>
    /// PRESSURE PLATES
    /// If any movables are on a walking trigger node, turn the walking trigger on.
    /// </summary>
    public class TriggerFromWalkingExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get { return true; } }
        public int Priority { get { return -2000; } }
        public bool Final { get { return true; } }
        public bool Continuous { get { return false; } }
        public bool First { get { return true; } }
        private readonly Player player;
        private readonly LevelGraph graph;
        private List<Node> triggerNodes;
        private List<Node> movableNodes;
        public TriggerFromWalkingExecutor(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;

            triggerNodes = graph.GetNodes<ITriggerFromWalking>();
            movableNodes = graph.GetNodes<IMovable>();
        }
        public void Execute()
        {
            // Rebuilt on every pass, so a trigger whose occupant has left turns off on the next
            // Execute.
            List<Node> currentTrigger = new List<Node>();

            for (int i = 0; i < movableNodes.Count; i++)
            {
                Node node = graph.NodeBelow<ITriggerFromWalking>(movableNodes[i]);
                if (node != null)
                {
                    currentTrigger.Add(node);
                }
            }

            for (int i = 0; i < triggerNodes.Count; i++)
            {

                // The player is matched by node identity rather than NodeBelow; a crate on plate A
                // and the player on plate B turn both on and leave plate C off.
                if (player.CurrentNode == triggerNodes[i])
                {
                        currentTrigger.Add(triggerNodes[i]);
                }
                ITriggerFromWalking trigger = triggerNodes[i].SourceElement as ITriggerFromWalking;
                if (trigger != null)
                    trigger.IsOn = currentTrigger.Contains(triggerNodes[i]);
            }

        }
        public void Dispose()
        {
        }
    }
}

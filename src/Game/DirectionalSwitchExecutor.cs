/*
 * Passes each directional switch's pending command to its receivers. At construction a receiver is
 * paired with a switch when their IDs match and both have the same ParentBlock. Execute applies
 * the command to each receiver whose direction is not blocked and counts the animations that
 * start. Each switch's command is reset after its receivers are handled. Completed turns true when
 * the count returns to zero.
 */
using System.Collections.Generic;

namespace Game
{
    public class DirectionalSwitchExecutor : IEnvironmentExecutor
    {
        /// <summary>
        /// Has a key for every switch, including switches with no matching receiver, which map to
        /// an empty list.
        /// </summary>
        private readonly Dictionary<Node, List<Node>> receiversBySwitch;
        private readonly LevelGraph                   graph;

        public DirectionalSwitchExecutor(Player player, LevelGraph graph)
        {
            receiversBySwitch = new Dictionary<Node, List<Node>>();
            this.graph = graph;

            List<Node> switches  = graph.GetNodes<IDirectionalSwitch>();
            List<Node> receivers = graph.GetNodes<IDirectionalReceiver>();

            for (int i = 0; i < switches.Count; i ++)
            {
                Node                     switchNode = switches[i];
                List<Node> validTargets = new List<Node>();

                IDirectionalSwitch dirSwitch = (IDirectionalSwitch)switchNode.SourceElement;

                foreach (Node receiverNode in receivers)
                {
                    if (((IDirectionalReceiver)receiverNode.SourceElement).ID == dirSwitch.ID &&
                        receiverNode.SourceElement.ParentBlock == switchNode.SourceElement.ParentBlock)
                    {
                        validTargets.Add(receiverNode);
                    }
                }

                this.receiversBySwitch.Add(switchNode, validTargets);
            }
        }

        public bool Completed { get; private set; }
        public bool Continuous =>false;
        public int  Priority   => -200;
        public bool Final      => false;
        public bool First      => true;

        public void Execute()
        {
            // A local captured by the callbacks below, so the callbacks decrement this same
            // counter after Execute has returned.
            int animationCount = 0;

            foreach (KeyValuePair<Node, List<Node>> entry in receiversBySwitch)
            {
                IDirectionalSwitch dirSwitch = (IDirectionalSwitch)entry.Key.SourceElement;
                DirectionCommand cmd       = dirSwitch.PendingCommand;

                for (int i = 0; i < entry.Value.Count; i ++)
                {
                    Node receiverNode = entry.Value[i];

                    IDirectionalReceiver receiver = (IDirectionalReceiver)receiverNode.SourceElement;

                    // A blocked receiver does not get the command, and the switch still resets
                    // below, so the command is dropped for it.
                    if (!receiver.IsDirectionBlocked(graph, cmd))
                    {
                        IAnimator animation = receiver.ApplyCommand(cmd);

                        // A null animation is not counted, so it never holds Completed false.
                        if (animation != null)
                        {
                            animationCount ++;
                            animation.Animate(() =>
                                              {
                                                  receiverNode.Center();
                                                  graph.MarkSurroundingDirty(receiverNode);
                                                  animationCount--;

                                                  Completed = animationCount == 0;
                                              });
                        }
                    }
                }

                dirSwitch.ResetCommand();
            }

            // Example: two receivers animate, so the count is 2 and Completed is false. The first
            // callback brings it to 1, still false. The second brings it to 0 and sets it true.
            Completed = animationCount == 0;
        }

        public void Dispose()
        {
        }
    }
}

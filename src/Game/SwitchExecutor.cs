/*
 * Drives switchable elements from the switches bound to them during each environment step. The
 * constructor pairs every switchable node with the switch nodes sharing its ID and ParentBlock;
 * Execute ANDs those switches' IsOn values and, when a switchable's state changes, sets it and
 * plays its animator. Completed stays false while any of those animations runs, and each
 * animation's end refreshes the graph positions of the switchable's puzzle elements.
 */
using System.Collections.Generic;
using System;
using Swizzle;

namespace Game
{
    /// <summary>
    /// For any switchables whose ID match any switch Ids, turn on if they should be turned on, etc.
    /// </summary>
    public class SwitchExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get; private set; }
        public bool Continuous { get { return false; } }
        public int Priority { get { return -200; } }
        public bool Final { get { return true; } }
        public bool First { get { return true; } }
        /// <summary>
        /// Dictionary mapping each switchable to all switches that manage them
        /// </summary>
        private readonly Dictionary<Node, List<Node>> switchableToSwitches;
        private readonly LevelGraph graph;
        public SwitchExecutor(Player player, LevelGraph graph)
        {
            switchableToSwitches = new Dictionary<Node, List<Node>>();

            this.graph = graph;

            List<Node> switches = graph.GetNodes<ISwitch>();
            List<Node> switchables = graph.GetNodes<ISwitchable>();
            for (int i = 0; i < switchables.Count; i++)
            {
                List<Node> boundSwitches = new List<Node>();    // For each switchable, we need to know which switch handles it.
                Node switchableNode = switchables[i];
                ISwitchable switchable = (ISwitchable)switchableNode.SourceElement;
                for (int j = 0; j < switches.Count; j++)
                {
                    Node switchNode = switches[j];
                    ISwitch sw = (ISwitch)switchNode.SourceElement;

                    // Both the ID and the ParentBlock must match, so equal IDs in different blocks
                    // don't link; a switchable with no match gets an empty list.
                    if (switchable.ID == sw.ID && switchableNode.SourceElement.ParentBlock == switchNode.SourceElement.ParentBlock)
                    {
                        boundSwitches.Add(switchNode);
                    }
                }
                switchableToSwitches.Add(switchableNode, boundSwitches);
            }
        }

        public void Execute()
        {
            List<IAnimator> animators = new List<IAnimator>();
            foreach (KeyValuePair<Node, List<Node>> pair in switchableToSwitches)
            {
                Node switchableNode = pair.Key;
                ISwitchable switchable = (ISwitchable)pair.Key.SourceElement;

                // Starting at true makes the result an AND: bound switches on and on give on, on
                // and off give off, and an empty list leaves the switchable on.
                bool isOn = true;
                foreach (Node switchNode in pair.Value)
                {
                    ISwitch sw = (ISwitch)switchNode.SourceElement;

                    isOn = isOn && sw.IsOn;
                }
                HandleSwitchable(switchable, isOn, animators, switchableNode);
            }

            // Any animation started in this pass keeps the step incomplete until its callback
            // removes it from the list.
            Completed = animators.Count == 0;
        }

        public void Dispose()
        {

        }
        private void HandleSwitchable(ISwitchable switchable, bool isOn, List<IAnimator> animators, Node switchableNode)
        {
            // Only a change of state does anything, so repeated passes with unchanged switches
            // start no animation; a switchable without an animator flips with no graph refresh.
            if (isOn != switchable.IsOn)
            {
                switchable.IsOn = isOn;
                IAnimator animator = switchable.Animator;
                if (animator != null)
                {
                    animators.Add(animator);
                    animator.Animate(() =>
                    {
                        // Once the movement ends, every PuzzleElement found under the switchable's
                        // object gets its node position updated and its surroundings marked dirty,
                        // so the graph matches the new layout.
                        PuzzleElement[] elements = switchableNode.SourceElement.GetComponentsInChildren<PuzzleElement>();
                        for (int i = 0; i < elements.Length; ++i)
                        {
                            Node node = graph.GetNode(elements[i]);
                            node.UpdatePosition();
                            graph.MarkSurroundingDirty(node);
                        }
                        animators.Remove(animator);
                        Completed = animators.Count == 0;
                    });
                }
            }
        }
        /// <summary>
        /// Non-movable surfaces never block unless ignoreSurfaceCheck is set; otherwise a blocker
        /// counts when the x0z swizzles of the two surface positions are equal.
        /// </summary>
        private static bool IsBlocking(Node source, Node blocker, bool ignoreSurfaceCheck = false)
        {
            if (!ignoreSurfaceCheck && blocker.SourceElement is ISurface && (!(blocker.SourceElement is IMovable)))
            {
                return false;
            }

            return blocker.SurfacePosition.x0z() == source.SurfacePosition.x0z();
        }
    }
}

/*
 * Gathers the level's floatable and swimmable elements at level start. Initialize takes the
 * IFloatable and ISwimmable nodes from the level graph and hands both sets to
 * InitializeFloatables, which collects the distinct source elements of each kind into separate
 * lists.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace Game
{
    /// <summary>
    /// Does start states for floatable and swimmables
    /// </summary>
    public class FloatableInitializer : IInitializer
    {
        private readonly LevelGraph graph;
        public FloatableInitializer(Player player, LevelGraph graph)
        {
            this.graph = graph;
        }

        public void Initialize()
        {
            IEnumerable<Node> floatNodes = graph.GetNodes<IFloatable>();
            IEnumerable<Node> swimmableNodes = graph.GetNodes<ISwimmable>();

            InitializeFloatables(floatNodes, swimmableNodes);
        }

        private void InitializeFloatables(IEnumerable<Node> floatableNodes, IEnumerable<Node> swimmableNodes)
        {
            List<IFloatable> floatables = new List<IFloatable>();

            foreach (Node node in floatableNodes)
            {
                IFloatable floatable = node.SourceElement as IFloatable;
                // Contains keeps each element once when several nodes share it, so three nodes of
                // one floatable give a single entry; the swimmable list below follows the same
                // rule.
                if (!floatables.Contains(floatable))
                {
                    floatables.Add(floatable);
                }
            }

            List<ISwimmable> swimmables = new List<ISwimmable>();
            foreach (Node node in swimmableNodes)
            {
                ISwimmable swimmable = node.SourceElement as ISwimmable;
                if (!swimmables.Contains(swimmable))
                {
                    swimmables.Add(swimmable);
                }
            }
        }
    }
}

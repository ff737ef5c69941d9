/*
 * Restores every heat source in the level graph to its starting state by setting each element's
 * IsActive to its StartActive value.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Does start states for heatsources
    /// </summary>
    public class HeatSourceInitializer : IInitializer
    {
        private readonly LevelGraph graph;
        public HeatSourceInitializer(Player player, LevelGraph graph)
        {
            this.graph = graph;
        }

        public void Initialize()
        {
            List<Node> nodes = graph.GetNodes<IHeatSource>();

            for (int i = 0; i < nodes.Count; ++i)
            {
                // The direct cast expects every returned node's element to be an IHeatSource.
                IHeatSource heatSource = (IHeatSource)nodes[i].SourceElement;
                heatSource.IsActive = heatSource.StartActive;
            }
        }
    }
}

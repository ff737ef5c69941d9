using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Sets up any environment traversers for the start of the level.
    /// </summary>
    public class EnvironmentTraverserInitializer : IInitializer
    {
        private readonly LevelGraph graph;

        public EnvironmentTraverserInitializer(Player player, LevelGraph graph)
        {
            this.graph = graph;
        }

        public void Initialize()
        {
            List<Node> traverserNodes = graph.GetNodes<IEnvironmentTraverser>();

            for(int index = 0; index < traverserNodes.Count; ++index )
            {
                IEnvironmentTraverser element = traverserNodes[index].SourceElement as IEnvironmentTraverser;
                // These fields are reset on every initialize, so a restart does not keep the
                // direction, steps, anchor or previous node from the last attempt.
                element.CurrentDirection = element.StartDirection;
                element.CurrentSteps = element.InitialSteps;
                element.SkipFirstExecution = true; // to allow for starting at start step but still move at the beginning
                element.Anchor = null;
                element.PreviousNode = null;
            }
        }
    }
}

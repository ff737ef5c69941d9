using System.Collections;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Sets the player blockables to be blockable (could be NOT blockable to start if you want).
    /// </summary>
    public class BlockableInitializer : IInitializer
    {
        private readonly LevelGraph graph;
        public BlockableInitializer(Player player, LevelGraph graph)
        {
            this.graph = graph;
        }

        public void Initialize()
        {
            // Every player blockable starts each level blocking, which resets whatever state it
            // was left in.
            IEnumerable<Node> allBlockables = graph.GetNodes<IPlayerBlockable>();

            foreach (Node node in allBlockables)
            {
                (node.SourceElement as IPlayerBlockable).SetBlocking(true);
            }
        }
    }
}

/*
 * Places the player at level start: binds the player to the PlayerStartLocation element, moves
 * that start node to the most recent checkpoint when the player has any, then snaps the player to
 * the nearest graph node.
 */
namespace Game
{
    /// <summary>
    /// Finds where the player should be and makes sure we start there.
    /// </summary>
    public class PlayerInitializer : IInitializer
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        public PlayerInitializer(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
        }

        public void Initialize()
        {
            Node locationNode = graph.GetNode<PlayerStartLocation>();

            player.SetModel(locationNode.SourceElement as PlayerStartLocation);

            if (player.Checkpoints.Count > 0)
            {
                locationNode.TeleportNode(player.Checkpoints[player.Checkpoints.Count - 1].Position);
            }
            player.SnapToClosestNode(graph);
        }
    }
}

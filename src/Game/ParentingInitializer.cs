/*
 * At level start, attaches each movable standing on a moving platform to that platform through the
 * globally located ParentNodeService, passing the platform node as both arguments after the
 * movable.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Sets up relationships between the player, movables, and platforms
    /// </summary>
    public class ParentingInitializer : IInitializer
    {
        private readonly List<Node> movables;
        private readonly LevelGraph graph;
        public ParentingInitializer(Player player, LevelGraph graph)
        {
            this.graph = graph;
            movables = graph.GetNodes<IMovable>();

        }

        public void Initialize()
        {
            ParentNodeService parenting = GlobalServiceLocator.Instance.Get<ParentNodeService>();

            for (int i = 0; i < movables.Count; i++)
            {
                Node movable = movables[i];

                // Only a moving platform directly beneath counts; a movable on any other floor is
                // left as it is.
                Node floor = graph.NodeBelow<IMovingPlatform>(movable);

                if (floor != null)
                {
                    parenting.MoveItemForReparenting(movable, floor, floor);
                }
            }

        }
    }
}

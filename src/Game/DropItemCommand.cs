/*
 * Drops a carried node at a given position. Perform publishes a drop hint and plays the drop
 * animation. In the animation callback, planks are re-added to the level graph, the item is
 * removed from the inventory, and the player's node and the item are flagged dirty before
 * Completed is set. The graph is fetched from the World service at construction, so World must be
 * registered before the command is built.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /* A command that makes the player drop a carried node */
    public class DropItemCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Node item;
        private readonly Vector3 dropPosition;
        private readonly LevelGraph graph;

        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }
        
        public DropItemCommand(Player player, Node item, Vector3 dropPosition)
        {
            this.player = player;
            this.item = item;
            this.dropPosition = dropPosition;
            this.graph = GlobalServiceLocator.Instance.Get<World>().Graph;
        }

        public void Perform()
        {
            DropItemAnimator animator = new DropItemAnimator(player, item, dropPosition);

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.DROP_ITEM_COMMAND, player.CurrentNode.SurfacePosition, null, dropPosition, null));
            animator.Animate(() =>
            {
                // Only planks go back into the graph here; other items are only removed from the
                // inventory.
                if (item.SourceElement is Plank)
                    graph.AddNode(item.SourceElement);

                player.Inventory.Lose(item);
                
                // Dirty both nodes to make sure the link is formed
                player.CurrentNode.Dirty = true;
                item.Dirty = true;

                Completed = true;
            });    
        }
    }
}

/*
 * Returns the player from the exit to the entrance. The entrance animation plays and, when it
 * ends, the player's node is set to the entrance node and Completed becomes true. No hint is
 * published, and the exit node passed in is not stored.
 */
using UnityEngine;

namespace Game
{
    /* A command that makes the player move from the exit to the entrance */
    public class ExitToEntranceCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Node entranceNode;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        public ExitToEntranceCommand(Player player, Node exitNode, Node entranceNode)
        {
            this.player = player;
            this.entranceNode = entranceNode;
        }

        public void Perform()
        {
            EntranceAnimator animator = new EntranceAnimator(player, entranceNode);
            animator.Animate(() =>
            {
                player.SetCurrentNode(entranceNode, true, true);
                Completed = true;
            });    
        }
    }
}

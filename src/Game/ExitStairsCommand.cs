/*
 * Moves the player off a stairs surface along a link, turning the model toward the destination on
 * the horizontal plane before the stairs animation runs. If either end of the link is water and
 * the player carries a Hammer, Perform first plays the drop-tool animation. Its callback removes
 * the hammer and calls MovePlayer, and the early return keeps the move from starting twice. In
 * every other case MovePlayer runs immediately. The current node switches and Completed is set
 * only when the stairs animation ends.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Swizzle;

namespace Game
{
    /* A command that makes the player exit a stairs surface */
    public class ExitStairsCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Link link;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        
        public ExitStairsCommand(Player player, Link link)
        {
            this.player = player;
            this.link = link;
            this.InteractionInfo = new InteractionInfo();
        }
        
        public void MovePlayer()
        {
            Node source = link.NodeA != player.CurrentNode ? link.NodeB : link.NodeA;
            Node destination = link.NodeA != player.CurrentNode ? link.NodeA : link.NodeB;

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.EXIT_STAIRS_COMMAND, source.SurfacePosition, destination.SurfacePosition));
            // xoz drops the vertical component: from (0,0,0) to a destination at (0,1,1) the model
            // faces (0,0,1) after normalising.
            player.Model.transform.forward = (destination.SurfacePosition - source.SurfacePosition).xoz().normalized;

                        SurfaceNavigationInfo info = new SurfaceNavigationInfo(source.SourceElement, destination.SourceElement);
            InteractionInfo.AddInfoComponent(info);
            
            StairsAnimator animator = new StairsAnimator(player, source, destination);
            animator.Animate(() =>
            {
                player.SetCurrentNode(destination);
                Completed = true;
            });    
        }
        
        public void Perform()
        {
            if (link.NodeA.SourceElement is Water || 
                link.NodeB.SourceElement is Water)
            {
                // Unlike the water and fall commands, no ToolInfo is recorded for the dropped
                // hammer here.
                if (player.Inventory.Has<Hammer>())
                {
                    var node = player.Inventory.Get<Hammer>();
                    DropToolAnimator animator = new DropToolAnimator(player, node);
                    animator.Animate(() =>
                    {
                        player.Inventory.Lose(node);
                        MovePlayer();
                    });
                    return;
                }
            }
            MovePlayer();
        }
    }

}

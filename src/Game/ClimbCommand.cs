/*
 * Moves the player across a climb link: the end the player stands on is the source and the other
 * end the destination, a hint and a surface navigation record are published, and a climb animation
 * runs. When the destination element is electrified, the climb animation starts with an empty
 * callback, the player is killed and an electrocution animation plays; its callback disposes the
 * climb animator and sets Completed without changing the player's node. Otherwise the player's
 * node becomes the destination once the climb ends.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils;

namespace Game
{
    /* A command that makes the player climb a wall */
    public class ClimbCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Link link;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        public ClimbCommand(Player player, Link link)
        {
            this.player = player;
            this.link = link;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            // If the player stands on NodeB, NodeA differs from the current node, so source is
            // NodeB and destination NodeA; standing on NodeA gives the reverse.
            Node source = link.NodeA != player.CurrentNode ? link.NodeB : link.NodeA;
            Node destination = link.NodeA != player.CurrentNode ? link.NodeA : link.NodeB;

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.CLIMB_COMMAND, source.SurfacePosition, destination.SurfacePosition));
            SurfaceNavigationInfo info = new SurfaceNavigationInfo(source.SourceElement, destination.SourceElement);
            InteractionInfo.AddInfoComponent(info);

            ClimbAnimator animator = new ClimbAnimator(player, source, destination);

            if (destination.SourceElement.IsElectrified())
            {
                animator.Animate(() =>
                {
                });
                
                var elecAnimator = new ElectrocuteOnInteractAnimator(player);
                player.Kill();
                elecAnimator.Animate(() =>
                {
                    animator.Dispose();
                    Completed = true;
                });
            }
            else
            {
                animator.Animate(() =>
                {
                    player.SetCurrentNode(destination);
                    Completed = true;
                });    
            }            
        }
    }
}

/*
 * Moves the player onto a stairs surface along a link: the node the player stands on is the source
 * and the other end the destination. A hint and a surface navigation record are published and the
 * stairs animation runs. Only when it finishes does the current node switch to the destination and
 * Completed become true.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils;

namespace Game
{
    /* A command that makes the player enter a stairs surface */
    public class EnterStairsCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Link link;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        public EnterStairsCommand(Player player, Link link)
        {
            this.player = player;
            this.link = link;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            // Standing on NodeA gives source NodeA and destination NodeB; any other current node,
            // including NodeB, gives the reverse.
            Node source = link.NodeA != player.CurrentNode ? link.NodeB : link.NodeA;
            Node destination = link.NodeA != player.CurrentNode ? link.NodeA : link.NodeB;

            StairsAnimator animator = new StairsAnimator(player, source, destination);

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.ENTER_STAIRS_COMMAND, source.SurfacePosition, destination.SurfacePosition));
                        SurfaceNavigationInfo info = new SurfaceNavigationInfo(source.SourceElement, destination.SourceElement);
            InteractionInfo.AddInfoComponent(info);

            animator.Animate(() =>
            {
                player.SetCurrentNode(destination);
                Completed = true;
            });    
        }
    }
}

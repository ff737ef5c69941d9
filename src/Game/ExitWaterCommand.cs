/*
 * Moves the player out of water along a link: the end the player is on is the source and the other
 * end the destination. A hint and a surface navigation record are published and the exit-water
 * animation runs. Its callback sets the current node to the destination with both flags true, then
 * marks the command complete. No hammer check is made here, unlike entering water.
 */
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;

using UnityEngine;

namespace Game
{
    /* A command that makes the player exit from a water surface */
    public class ExitWaterCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Link link;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        
        public ExitWaterCommand(Player player, Link link)
        {
            this.player = player;
            this.link = link;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            Node source = link.NodeA != player.CurrentNode ? link.NodeB : link.NodeA;
            Node destination = link.NodeA != player.CurrentNode ? link.NodeA : link.NodeB;

            ExitWaterAnimator animator = new ExitWaterAnimator(player, source, destination);
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.EXIT_WATER_COMMAND, source.SurfacePosition, destination.SurfacePosition));
            SurfaceNavigationInfo info = new SurfaceNavigationInfo(source.SourceElement, destination.SourceElement);
            InteractionInfo.AddInfoComponent(info);

            animator.Animate(() =>
            {
                player.SetCurrentNode(destination, true, true);
                Completed = true;
            });    
        }
    }
}

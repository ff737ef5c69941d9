/*
 * Walks the player across a link from whichever end they occupy. Perform posts a hint and records
 * the surface pair, then picks the animation by destination: a slippery surface plays the
 * enter-ice clip, and anything else plays the regular walk. Either way the player's node switches
 * to the destination, and the command completes only when the animation ends.
 */
using Swizzle;

namespace Game
{
	public class WalkCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly Link link;

		public WalkCommand(Player player, Link link)
		{
			this.player = player;
			this.link = link;
            this.InteractionInfo = new InteractionInfo();
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
			// The player's node is the start; if they are on neither end, NodeB is the start and
			// NodeA the destination.
			Node fromNode = (link.NodeA == player.CurrentNode) ? link.NodeA : link.NodeB;
			Node destinationNode = (link.NodeA == player.CurrentNode) ? link.NodeB : link.NodeA;
			
			Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>().Invoke(new HintEntry(CommandConstants.WALK_COMMAND, fromNode.SurfacePosition, destinationNode.SurfacePosition));
            this.InteractionInfo.AddInfoComponent(new SurfaceNavigationInfo(fromNode.SourceElement, destinationNode.SourceElement));

            var destinationSlippery = destinationNode.SourceElement as ISlippery;
            if (destinationSlippery != null && destinationSlippery.IsSlippery)
            {
                // The facing is set by hand here because the ice-entry clip is given only the
                // player and a clip hash, not the two nodes the walk animator receives.
                player.Model.transform.forward = (destinationNode.SurfacePosition - fromNode.SurfacePosition).xoz().normalized;

                AnimationHelper animator = new AnimationHelper(player, AnimationConstants.ENTER_ICE_HASH);
                animator.Animate(() =>
                    {
                        player.SetCurrentNode(destinationNode);
                        Completed = true;
                    });
            }
            else
            {
                WalkAnimator animator = new WalkAnimator(player, fromNode, destinationNode);
                animator.Animate(() =>
                    {
                        player.SetCurrentNode(destinationNode);
                        Completed = true;
                    });
            }
		}
	}
}

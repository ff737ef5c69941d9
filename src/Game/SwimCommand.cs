/*
 * Swims the player across a link. Perform orients the link from the player's current node, posts a
 * swim hint, and records the surface pair. It moves the player to the far end when the animation
 * finishes.
 */
using UnityEngine;

namespace Game
{
	public class SwimCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly Link link;

		public SwimCommand(Player player, Link link)
		{
			this.player = player;
			this.link = link;
            this.InteractionInfo = new InteractionInfo();
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
			// If the player is on neither end, NodeB is taken as the start and NodeA as the
			// destination.
			Node fromNode = (link.NodeA == player.CurrentNode) ? link.NodeA : link.NodeB;
			Node destinationNode = (link.NodeA == player.CurrentNode) ? link.NodeB : link.NodeA;
            SwimAnimator animator = new SwimAnimator(player, fromNode, destinationNode);

            Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>().Invoke(new HintEntry(CommandConstants.SWIM_COMMAND, fromNode.SurfacePosition, destinationNode.SurfacePosition, null));

            this.InteractionInfo.AddInfoComponent(new SurfaceNavigationInfo(fromNode.SourceElement, destinationNode.SourceElement));

            animator.Animate(() =>
			{
				player.SetCurrentNode(destinationNode);
				Completed = true;
			});
		}
	}
}

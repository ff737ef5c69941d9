
/*
 * Moves the player along a stair link. Perform orients the link from the player's node, posts a
 * hint, and records the surface pair. It sets the player's node to the other end once the stairs
 * animation completes.
 */
namespace Game
{
	public class TraverseStairsCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly Link link;

		public TraverseStairsCommand(Player player, Link link)
		{
			this.player = player;
			this.link = link;
            this.InteractionInfo = new InteractionInfo();
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
			// When the player stands on neither end, the climb runs from NodeB to NodeA.
			Node startNode = (link.NodeA == player.CurrentNode) ? link.NodeA : link.NodeB;
			Node destinationNode = (link.NodeA == player.CurrentNode) ? link.NodeB : link.NodeA;
			StairsAnimator animator = new StairsAnimator(player, startNode, destinationNode);

            Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>().Invoke(new HintEntry(CommandConstants.TRAVERSE_STAIRS_COMMAND, startNode.SurfacePosition, destinationNode.SurfacePosition));

            this.InteractionInfo.AddInfoComponent(new SurfaceNavigationInfo(startNode.SourceElement, destinationNode.SourceElement));

            animator.Animate(() =>
			{
				player.SetCurrentNode(destinationNode);
				Completed = true;
			});
		}
	}
}

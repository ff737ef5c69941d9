/*
 * Pulls an object one step toward the player while the player backs onto a far node. Construction
 * marks the surroundings of the object and the far node dirty. Perform records navigation and
 * element info, posts a hint, and raises an item-used event for objects flagged for an objective.
 * It then branches on whether the object is electrified.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class PullCommand : IPuzzleCommand
	{
		private readonly Node objectToPull;
		private readonly Player player;
		private readonly LevelGraph graph;
		private readonly Node farNode;

		private readonly ParentNodeService parentingService;
		private readonly GlobalEvents globalEvents;

		public PullCommand(Node objectToPull, Player player, Node farNode, LevelGraph graph) {
			parentingService = GlobalServiceLocator.Instance.Get<ParentNodeService>();
			globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents> ();

			this.objectToPull = objectToPull;
			this.player = player;
			this.farNode = farNode;
			this.graph = graph;
            this.InteractionInfo = new InteractionInfo();
            graph.MarkSurroundingDirty(objectToPull, farNode);
		}

		public InteractionInfo InteractionInfo { get; private set; }

		public bool Completed { get; private set; }

		public void Perform()
		{
            this.InteractionInfo.AddInfoComponent(new SurfaceNavigationInfo(player.CurrentNode.SourceElement, farNode.SourceElement));
            this.InteractionInfo.AddInfoComponent(new PuzzleElementInteractionInfo(objectToPull.SourceElement));
			globalEvents.Invoke (new HintEntry(CommandConstants.PULL_COMMAND, player.CurrentNode.SurfacePosition, objectToPull.Position, farNode.SurfacePosition, farNode.SurfacePosition));
			var flaggable = objectToPull.SourceElement as IObjectiveFlaggable;
			if (flaggable != null && flaggable.FlaggedForObjective)
			{
				globalEvents.Invoke<ItemUsedEvent>(new ItemUsedEvent()); ;
			}

			if (objectToPull.SourceElement.IsElectrified()) {
				// An electrified object plays the pull with its last argument false and kills the
				// player. The command completes only after the electrocution animation, where the
				// pull animator is also disposed.
				PullAnimator animator = new PullAnimator(player, player.CurrentNode, farNode, objectToPull, false);

				animator.Animate( () => {});

				ElectrocuteOnInteractAnimator electrocutionAnimator = new ElectrocuteOnInteractAnimator(player);
				player.Kill ();

				electrocutionAnimator.Animate (() => 
				{
					animator.Dispose();
					Completed = true;
				});
			}
			else 
			{
				PullAnimator animator = new PullAnimator(player, player.CurrentNode, farNode, objectToPull, true);
		
				// The surface under the object is looked up before the animation moves it, so
				// reparenting still receives the old support.
				Node nodeBelowObject = graph.NodeBelow<ISurface>(objectToPull);

				animator.Animate( () =>
				{
					Completed = true;
					// The object lands on the player's old node, which reparenting receives as the
					// new support. Elements that keep motion are teleported there rather than
					// moved.
					parentingService.MoveItemForReparenting(objectToPull, nodeBelowObject, player.CurrentNode);
                    if (objectToPull.SourceElement is IKeepMotionable)
                    {
                        objectToPull.TeleportNode(player.CurrentNode.SurfacePosition);
                    }
                    else
                    {
                        objectToPull.MoveNode(player.CurrentNode.SurfacePosition);
                    }

                    // The player is set onto the far node only after the object has taken their
                    // old node.
                    player.SetCurrentNode(farNode);
				});
			}
		}
    }
}

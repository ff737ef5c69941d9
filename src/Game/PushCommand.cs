/*
 * Pushes an object from the walkable surface under it onto a far node. The constructor takes the
 * first walkable surface below the object as the start, then marks the surroundings of the object,
 * the far node and the start dirty. Perform records info, posts a hint, and may add an impact
 * record. It then either electrocutes the player or plays the push. When the push ends it moves
 * the object, reparents it, and clears blockers around a lower landing.
 */
using System.Linq;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class PushCommand : IPuzzleCommand
	{
		private readonly Node objectToPush;
		private readonly Node farNode;
		private readonly Node fromNode;

		private readonly Player player;
		private readonly World world;

		private readonly GlobalEvents globalEvents;
        private readonly ParentNodeService parentingService;

		public PushCommand(Node objectToPush, Player player, Node farNode, LevelGraph graph)
		{
			world = GlobalServiceLocator.Instance.Get<World> ();
			globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents> ();
            parentingService = GlobalServiceLocator.Instance.Get<ParentNodeService>();

			this.objectToPush = objectToPush;
			this.farNode = farNode;
			this.player = player;
			this.InteractionInfo = new InteractionInfo();

			var nodesBelow = world.Graph.NodesBelow<ISurface>(objectToPush);
			// First throws when no walkable surface lies below the object, so a push requires one.
			fromNode = nodesBelow.First (node => (node.SourceElement as ISurface).IsWalkable);
               
            graph.MarkSurroundingDirty(objectToPush, farNode, fromNode);
		}

		public InteractionInfo InteractionInfo { get; private set; }

		public bool Completed { get; private set; }

		public void Perform()
		{
            this.InteractionInfo.AddInfoComponent(new SurfaceNavigationInfo(player.CurrentNode.SourceElement, farNode.SourceElement));
		    this.InteractionInfo.AddInfoComponent(new PuzzleElementInteractionInfo(objectToPush.SourceElement));

            Vector3 endLocation = farNode.SurfacePosition;
            // The hint's end keeps the object's current height above the far node's surface point.
            endLocation.y = objectToPush.Position.y;

            globalEvents.Invoke(new HintEntry(CommandConstants.PUSH_COMMAND, player.CurrentNode.SurfacePosition, fromNode.SurfacePosition, endLocation, farNode.SurfacePosition));
            
            var flaggable = objectToPush.SourceElement as IObjectiveFlaggable;
            if (flaggable != null && flaggable.FlaggedForObjective)
            {
                globalEvents.Invoke<ItemUsedEvent>(new ItemUsedEvent());
            }

            // Impact info is added when the object lands in water or on a lower surface. In that
            // case the far element must implement ISurfaceIdentifiable for the cast.
            if (farNode.SourceElement.IsSwimmable() || (fromNode.SurfacePosition.y > farNode.SurfacePosition.y))
            {     
                this.InteractionInfo.AddInfoComponent(new ImpactInfo(objectToPush.SourceElement.gameObject.layer, false, objectToPush.SourceElement, ((ISurfaceIdentifiable)farNode.SourceElement).SurfaceIdentifier, farNode.SurfacePosition));
            }

			if (objectToPush.SourceElement.IsElectrified()) {
				PushAnimator animator = new PushAnimator(player, player.CurrentNode, fromNode, farNode, objectToPush, false);

				animator.Animate( () => {});

				ElectrocuteOnInteractAnimator electrocutionAnimator = new ElectrocuteOnInteractAnimator(player);
				player.Kill();

				electrocutionAnimator.Animate (() => 
					{
						animator.Dispose();
						Completed = true;
					});
			}
			else 
			{
				PushAnimator animator = new PushAnimator(player, player.CurrentNode, fromNode, farNode, objectToPush, true);

				animator.Animate( () =>
				{
					Completed = true;

                    // The impact event is skipped for swimmable targets, even though impact info
                    // was recorded for them.
                    if (!farNode.SourceElement.IsSwimmable())
                    {
                        globalEvents.Invoke(new ImpactEvent(InteractionInfo));
                    }

                    var pushElement = objectToPush.SourceElement as IPushable;
                    var slippySurface = farNode.SourceElement as ISlippery;
                        
                    // On a slippery target, a motion-keeping object only refreshes its position
                    // and takes momentum equal to the offset from player to target. With the
                    // player at x=0 and the target at x=2, the momentum is (2,0,0). Otherwise the
                    // node moves straight to the target surface.
                    if (slippySurface != null && 
                        slippySurface.IsSlippery && objectToPush.SourceElement is IKeepMotionable)
                    {
                        objectToPush.UpdatePosition();
                        pushElement.Momentum = farNode.SurfacePosition - player.CurrentNode.SurfacePosition;
                    }
                    else
                    {
                        objectToPush.MoveNode(farNode.SurfacePosition);
                    }
                        
                    parentingService.MoveItemForReparenting(objectToPush, fromNode, farNode);
                    this.UnblockSurroundingArea();

                    // The pushed element must implement IPushable here. When it moves the player
                    // forward, the player steps onto the surface the object left; otherwise they
                    // keep their own node.
                    if (pushElement.PlayerMovesForward)
                    {
                        player.SetCurrentNode(fromNode, false);
                    }
                    else
                    {
                        player.SetCurrentNode(player.CurrentNode, true);
                    }
                });
			}
		}
                
        /// <summary>
        /// Acts only on a drop to a lower surface. Every player-blockable node whose surface point
        /// lies inside the tall bounds around the far node stops blocking.
        /// </summary>
        private void UnblockSurroundingArea()
        {
            if(fromNode.SourceElement.SurfaceHeight > farNode.SourceElement.SurfaceHeight)
            {
                var blockingNodes = world.Graph.GetNodes<IPlayerBlockable>();
                Bounds b = Link.CreateTallBounds(farNode);
                foreach(var blockingNode in blockingNodes)
                {
                    if(b.Contains(blockingNode.SurfacePosition))
                    {
                        var blockable = blockingNode.SourceElement as IPlayerBlockable;
                        blockable.SetBlocking(false);
                    }
                }
            }
        }
    }
}

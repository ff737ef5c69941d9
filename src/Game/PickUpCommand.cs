/*
 * Picks up a collectible node for the player. Perform records a glass break and a tool component,
 * hooks the collectible's effects to the info's fired event, posts a hint aimed at the item's
 * gizmo, and plays the pick-up animation. On completion a plank's node is removed from the graph,
 * both nodes are marked dirty, and the item enters the inventory.
 */
using UnityEngine;

namespace Game
{
	public class PickUpCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly Node collectibleNode;
		private readonly LevelGraph graph;

		public PickUpCommand(Player player, Node collectible)
		{
			this.player = player;
			collectibleNode = collectible;
			// The graph comes from the World service rather than from the caller, so World must be
			// registered before construction.
			graph = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<World>().Graph;
            this.InteractionInfo = new InteractionInfo();
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
            this.InteractionInfo.AddInfoComponent(new BreakableInfo(null, SurfaceIdentifiers.Glass));
            this.InteractionInfo.AddInfoComponent(new ToolInfo(collectibleNode.SourceElement, true));

            ICollectible collectible = collectibleNode.SourceElement as ICollectible;
            // The effects run each time the interaction info fires an event, whatever that event's
            // name.
            this.InteractionInfo.OnEventWasFired += (obj) => { collectible.CollectEffects(); };
            IGizmo gizmo = collectibleNode.SourceElement as IGizmo;

            if (gizmo != null)
            {
                Vector3 endHint = gizmo.GizmoPosition();

                Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>().Invoke(new HintEntry(CommandConstants.PICK_UP_COMMAND, player.CurrentNode.SurfacePosition, null, endHint, collectibleNode.Position));
            }
            else
            {
                // Without a gizmo no hint is posted, but the pick-up still goes ahead.
                Debug.LogError("NO GIZMO LOCATION FOR PICKED UP ITEM");
            }

            PickUpAnimator animator = new PickUpAnimator(player, collectibleNode);
            animator.Animate(() =>
            {
                if (collectibleNode.SourceElement is Plank)
                {
                    graph.RemoveNode(collectibleNode);
                }

                collectibleNode.Dirty = true;
                player.CurrentNode.Dirty = true;

                player.Inventory.Gain(collectibleNode);
                Completed = true;
            });
		}
	}
}

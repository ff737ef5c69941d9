/*
 * Strikes a hittable node with a tool. Construction marks the target's surroundings dirty. Perform
 * posts a hint, records a break component, and plays the hit animation, completing when it ends.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class ToolHitCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly Node hittable;
        private readonly ICollectible tool;

		public ToolHitCommand(Player player, ICollectible tool, Node hittable, LevelGraph graph) {
			this.player = player;
			this.hittable = hittable;
            this.tool = tool;
            this.InteractionInfo = new InteractionInfo();
            graph.MarkSurroundingDirty(hittable);
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
			// The target element must implement IHittable and IGizmo, since the hint, the break
			// handler and the animator all use them.
			IHittable hit = (IHittable)hittable.SourceElement;
            Vector3 endHint = (hittable.SourceElement as IGizmo).GizmoPosition();

            Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>().Invoke(new HintEntry(CommandConstants.TOOL_HIT_COMMAND, player.CurrentNode.SurfacePosition, null, endHint, hittable.SurfacePosition));

            if (hit != null)
            {
                this.InteractionInfo.AddInfoComponent(new BreakableInfo(tool, hit.SurfaceIdentifier, hittable.SourceElement));
            }

            // The hit itself is applied only when the interaction info fires an event named
            // "Break", using the player's node at that moment. Other event names are ignored.
            this.InteractionInfo.OnEventWasFired += (obj) => {if(obj == "Break")
                                                                   {
                                                                        hit.Hit(player.CurrentNode);
                                                                   }};
			ToolHitAnimator animator = new ToolHitAnimator(player, hittable, hit.AnimatorWrapper, hit.SurfaceIdentifier);
			animator.Animate(() =>
			{
				Completed = true;
			});
		}
	}
}

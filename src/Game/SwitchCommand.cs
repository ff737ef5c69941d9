/*
 * Toggles a switch node. Perform posts a hint toward the switch's gizmo, records the switch in the
 * interaction info, and plays the use animation. The switch state flips and its surroundings are
 * marked dirty only when the animation ends.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class SwitchCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly Node switchNode;
		private readonly LevelGraph graph;

		public SwitchCommand(Player player, LevelGraph graph, Node switchNode)
		{
			this.player = player;
			this.graph = graph;
			this.switchNode = switchNode;
            this.InteractionInfo = new InteractionInfo();
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
			// The switch element must implement both IManipulableSwitch and IGizmo, since the hard
			// cast and the gizmo call depend on them.
			IManipulableSwitch manipulableSwitch = (IManipulableSwitch)switchNode.SourceElement;
            UseSwitchAnimator animator = new UseSwitchAnimator(player, switchNode, manipulableSwitch.AnimatorWrapper);

            Vector3 endHint = (switchNode.SourceElement as IGizmo).GizmoPosition();

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke(new HintEntry(CommandConstants.SWITCH_COMMAND, player.CurrentNode.SurfacePosition, null, endHint, switchNode.SurfacePosition));

            this.InteractionInfo.AddInfoComponent(new SwitchInteractionInfo(manipulableSwitch));

            animator.Animate(() =>
			{
				// The switch is read again at completion, so the flip applies to its state at that
				// moment.
				IManipulableSwitch manipulableSwitchLamda = (IManipulableSwitch)switchNode.SourceElement;
				manipulableSwitchLamda.IsOn = !manipulableSwitchLamda.IsOn;
				graph.MarkSurroundingDirty(switchNode);

				Completed = true;
			});
		}
	}
}

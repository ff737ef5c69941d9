/*
 * Drives the player's current vehicle to a target node. Perform posts a movement hint and runs the
 * vehicle animation. Only when the animation ends does it mark the command complete and resettle
 * everything the vehicle carries. Child elements are recentred and their surroundings marked
 * dirty, nodes of a multi-node vehicle are snapped to their element transforms, and the vehicle
 * bounds are refreshed. Children registered with the parenting service are recentred last.
 */
using UnityEngine;

namespace Game
{
	public class MoveVehicleCommand : IPuzzleCommand
	{
		private readonly Player player;
		private readonly LevelGraph graph;
		private readonly Node targetNode;
		private readonly bool forward;
		private readonly ParentNodeService parentService;

		public MoveVehicleCommand(Player player, LevelGraph graph, Node targetNode, bool forward)
		{
            // The parenting service is fetched at construction, so it must already be registered
            // with the global locator when the command is built.
            parentService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<ParentNodeService>();
            this.player = player;
			this.graph = graph;
			this.targetNode = targetNode;
			this.forward = forward;
            this.InteractionInfo = new InteractionInfo();
		}

		public InteractionInfo InteractionInfo { get; private set; }
		public bool Completed { get; private set; }

		public void Perform()
		{
            MoveVehicleAnimator animator = new MoveVehicleAnimator(player, targetNode, player.CurrentVehicle.AnimatorWrapper, forward);
            Vector3 hintEnd = targetNode.SurfacePosition;
            Node node = graph.GetNode(player.CurrentVehicle as PuzzleElement);
            // For a bus, the hint's end point sits at the bus deck height rather than the target
            // surface, so the hint draws along the vehicle's top.
            Bus bus = node.SourceElement as Bus;
            if (bus != null)
                hintEnd.y = bus.SurfaceHeight;
            Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>().Invoke(new HintEntry(CommandConstants.MOVE_VEHICLE_COMMAND, player.CurrentNode.SurfacePosition, targetNode.SurfacePosition, hintEnd));
            animator.Animate(() =>
            {
                Completed = true;

                // Children listed on the vehicle itself are recentred on their graph nodes, and
                // the graph around each one is marked dirty.
                for(int i = 0; i < player.CurrentVehicle.ChildElements.Count; i++)
                {
                    var child = graph.GetNode(player.CurrentVehicle.ChildElements[i]);
                    child.Center();
                    graph.MarkSurroundingDirty(child);
                }

                var multiNode = player.CurrentVehicle as MultiNodePuzzleElement;
                if(multiNode != null)
                {
                    var multiNodeChildren = graph.GetNodesForMultiNode(multiNode);
                    for(int i = 0; i < multiNodeChildren.Count; i++)
                    {
                        var child = multiNodeChildren[i];
                        // Each node of a multi-node vehicle is teleported to wherever its
                        // element's base transform now sits, then its surroundings are marked
                        // dirty.
                        child.TeleportNode(child.SourceElement.BaseTransform.position);
                        graph.MarkSurroundingDirty(child);
                    }
                }

                // Bounds are refreshed after every node position has been updated and before the
                // parented children are recentred.
                player.CurrentVehicle.UpdateBounds();

                var children = parentService.GetChildren(player.CurrentVehicle as PuzzleElement);
                for(int i = 0; i < children.Count; i++)
                {
                    children[i].Center();
                }
            });
		}
	}
}

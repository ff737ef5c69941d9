/*
 * Takes the player out of a vehicle to a target node. Perform records an exit-vehicle interaction
 * and publishes a hint. It then at once places the player on a surface node found just below and
 * behind the entrance, so the exit animation starts from there. When the animation ends the
 * player's vehicle is cleared, the current node becomes the target, and Completed is set.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;
using Fenralor.Utils.Animations;

namespace Game
{
    public class ExitVehicleCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly IVehicleEntrance entrance;
        private readonly Node entranceNode;
        private readonly Node target;
        private readonly LevelGraph graph;

        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }
        
        
        public ExitVehicleCommand(Player player, LevelGraph graph, Node entranceNode, Node target)
        {
            this.player = player;
            this.entrance = entranceNode.SourceElement as IVehicleEntrance;
            this.entranceNode = entranceNode;
            this.target = target;
            this.graph = graph;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            this.InteractionInfo.AddInfoComponent(new ExitVehicleInteractionInfo(entrance));
            var entrancePosition = entrance.GizmoPosition();
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.EXIT_VEHICLE_COMMAND, player.CurrentNode.SurfacePosition, target.SurfacePosition, entrancePosition, entranceNode.SurfacePosition));
            // The probe point lies half a Y unit below the entrance position and half a Y unit
            // back against its forward direction; surface nodes within 0.2 of it are collected. At
            // least one must be found, or taking the first element throws.
            System.Collections.Generic.List<Node> nodes = graph.GetNodesAtPosition<ISurface>(entrance.Position - Vector3.up * GlobalConstants.Y_UNIT_SIZE * 0.5f - entrance.Forward * GlobalConstants.Y_UNIT_SIZE * 0.5f, 0.2f);
            player.SetCurrentNode(nodes[0], false, false);
            
            var animator = new ExitVehicleAnimator(player, entranceNode, entrance.AnimatorWrapper, entrance.Side);
            animator.Animate(() =>
            {
                // The vehicle is cleared only after the animation, so the player still counts as
                // in the vehicle while it plays.
                player.CurrentVehicle = null;
                player.SetCurrentNode(target);
                Completed = true;
            });    
        }
    }
}

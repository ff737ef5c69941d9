/*
 * Puts the player into a vehicle through an entrance node whose element is an IVehicleEntrance.
 * Perform publishes a hint at the entrance gizmo, records an enter-vehicle interaction and plays
 * the entrance animation with the entrance's animator and side. In the animation callback the
 * player's vehicle is set to the entrance's vehicle, the current node becomes the entrance node,
 * and Completed is set.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.Animations;

using UnityEngine;

namespace Game
{
    /* A command that makes the player enter a vehicle (i.e. a lift) */
    public class EnterVehicleCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly IVehicleEntrance entrance;
        private readonly Node entranceNode;

        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }
        
        public EnterVehicleCommand(Player player, LevelGraph graph, Node entranceNode)
        {
            this.player = player;
            // The as-cast leaves entrance null when the element is not an IVehicleEntrance, and
            // Perform then throws on its first use.
            this.entrance = entranceNode.SourceElement as IVehicleEntrance;
            this.entranceNode = entranceNode;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            var animator = new EnterVehicleAnimator(player, entranceNode, entrance.AnimatorWrapper, entrance.Side);

            Vector3 entrancePosition = entrance.GizmoPosition();

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.ENTER_VEHICLE_COMMAND, player.CurrentNode.SurfacePosition, null, entrancePosition, entranceNode.SurfacePosition));

            this.InteractionInfo.AddInfoComponent(new EnterVehicleInteractionInfo(entrance));
            animator.Animate(() =>
            {
                player.CurrentVehicle = entrance.Vehicle;
                player.SetCurrentNode(entranceNode, false, false);
                Completed = true;
            });    
        }
    }
}

/*
 * Spends the carried lantern on a flammable node. Perform takes the Lantern node from the
 * inventory, publishes a hint at the flammable object's gizmo and plays the ignite animation. In
 * its callback the lantern leaves the inventory, is teleported to the flammable node's surface,
 * has its heat source switched on and is broken against the flammable node. An explosion prefab
 * from ActiveMeltService is then spawned there and Completed is set.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
    /* A command that makes the player melt/thaw a flammable object */
    public class IgniteCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Node flammableNode;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }


        public IgniteCommand(Player player, Node flammable)
        {
            this.player = player;
            this.flammableNode = flammable;
        }

        public void Perform()
        {
            Node lantern = player.Inventory.Get<Lantern>();

            var iconPosition = (flammableNode.SourceElement as IGizmo).GizmoPosition();
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.IGNITE_COMMAND, player.CurrentNode.SurfacePosition, flammableNode.SurfacePosition, iconPosition, flammableNode.SurfacePosition));
            IgniteAnimator animator = new IgniteAnimator(player, lantern, flammableNode);
            animator.Animate(() =>
            {
                player.Inventory.Lose(lantern);
                // The steps run in the order move, activate, break, so the lantern is already at
                // the flammable object when it is activated and broken.
                lantern.TeleportNode(flammableNode.SurfacePosition);
                (lantern.SourceElement as IHeatSource).IsActive = true;
                (lantern.SourceElement as IBreakable).Break(flammableNode);
                GlobalServiceLocator.Instance.Get<ActiveMeltService>().Instantiate(GlobalServiceLocator.Instance.Get<ActiveMeltService>().LanternExplodePrefab,
                    flammableNode.SurfacePosition, Quaternion.identity);

                Completed = true;
            });   
        }
    }
}

/*
 * Drops the player from one surface to another along a link and records the landing as an impact
 * whose size class follows the height change. When either end is water and a Hammer is carried,
 * Perform records a tool interaction and plays the drop-tool animation, then moves the player from
 * its callback after removing the hammer. Otherwise MovePlayer runs at once. MovePlayer publishes
 * a hint and records navigation and impact data; the current node and Completed are set only when
 * the fall animation ends.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils;
using UnityEngine;

namespace Game
{
    /* A command that makes the player stepdown a surface */
    public class FallCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Link link;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        public FallCommand(Player player, Link link)
        {
            this.player = player;
            this.link = link;
            this.InteractionInfo = new InteractionInfo();
        }
        
        private void MovePlayer()
        {
            Node source = link.NodeA != player.CurrentNode ? link.NodeB : link.NodeA;
            Node destination = link.NodeA != player.CurrentNode ? link.NodeA : link.NodeB;

            FallAnimator animator = new FallAnimator(player, source, destination);

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.FALL_COMMAND, source.SurfacePosition, destination.SurfacePosition));
            SurfaceNavigationInfo info = new SurfaceNavigationInfo(source.SourceElement, destination.SourceElement);
            InteractionInfo.AddInfoComponent(info);
            
            // The absolute value makes the class depend only on the size of the height change, not
            // its direction.
            float fallHeight = Mathf.Abs(source.SurfacePosition.y - destination.SurfacePosition.y);
            string impactLayer = "Small";

            // Counting in units of Y_UNIT_SIZE: a change of 0.5 or less stays Small, 1.5 or
            // exactly 2 gives Medium, and 2.5 gives Big.
            if (fallHeight > GlobalConstants.Y_UNIT_SIZE / 2 && fallHeight <= 2 * GlobalConstants.Y_UNIT_SIZE)
                impactLayer = "Medium";
            else if(fallHeight > 2 * GlobalConstants.Y_UNIT_SIZE)
                impactLayer = "Big";

            // The destination element must implement ISurfaceIdentifiable; otherwise the as-cast
            // yields null and reading SurfaceIdentifier throws.
            ImpactInfo impactInfo = new ImpactInfo(LayerMask.NameToLayer(impactLayer), true, null,(destination.SourceElement as ISurfaceIdentifiable).SurfaceIdentifier, destination.SurfacePosition);
            InteractionInfo.AddInfoComponent(impactInfo);
            animator.Animate(() =>
            {
                player.SetCurrentNode(destination, true, true);
                Completed = true;
            });    
        }
        
        public void Perform()
        {
            if (link.NodeA.SourceElement is Water || 
                link.NodeB.SourceElement is Water)
            {
                if (player.Inventory.Has<Hammer>())
                {
                    var hammer = player.Inventory.Get<Hammer>();
                    ToolInfo toolInfo = new ToolInfo(hammer.SourceElement, false);
                    InteractionInfo.AddInfoComponent(toolInfo);
                    DropToolAnimator animator = new DropToolAnimator(player, hammer);
                    animator.Animate(() =>
                    {
                        player.Inventory.Lose(hammer);
                        MovePlayer();
                    });
                    return;
                }
            }
            MovePlayer();
        }
    }
}

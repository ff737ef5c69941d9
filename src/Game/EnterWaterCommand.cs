/*
 * Moves the player into water, dropping a carried hammer first. Perform either calls MovePlayer
 * straight away or, when the inventory holds a Hammer, records a tool interaction and plays the
 * drop-tool animation. That animation's callback removes the hammer and then calls MovePlayer.
 * MovePlayer resolves source and destination from the link, publishes a hint, records a medium
 * water impact at the destination and animates the entry. Completed is set only after that
 * animation ends, so in the hammer case it waits on both animations in sequence.
 */
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;

using UnityEngine;

namespace Game
{
    /// <summary>
    /// A command that makes the player enter water.
    /// In case the player carries a hammer he will drop it into the water first.
    /// </summary>
    public class EnterWaterCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Link link;
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        public EnterWaterCommand(Player player, Link link)
        {
            this.player = player;
            this.link = link;
            this.InteractionInfo = new InteractionInfo();
        }
        
        private void MovePlayer()
        {
            // The end equal to the player's node is the source; in the hammer case this is read
            // after the drop animation, while the player has not yet moved.
            Node source = link.NodeA != player.CurrentNode ? link.NodeB : link.NodeA;
            Node destination = link.NodeA != player.CurrentNode ? link.NodeA : link.NodeB;

            EnterWaterAnimator animator = new EnterWaterAnimator(player, source, destination);
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.ENTER_WATER_COMMAND, source.SurfacePosition, destination.SurfacePosition, null, null));
            ImpactInfo info = new ImpactInfo(LayerMask.NameToLayer("Medium"), true, null,
                SurfaceIdentifiers.Water, destination.SurfacePosition);
            InteractionInfo.AddInfoComponent(info);
            animator.Animate(() =>
            {
                player.SetCurrentNode(destination, true, true);
                Completed = true;
            });            
        }

        public void Perform()
        {
            if (!player.Inventory.Has<Hammer>())
            {
                MovePlayer();
            }
            else
            {
                Node hammer = player.Inventory.Get<Hammer>();
                ToolInfo toolInfo = new ToolInfo(hammer.SourceElement, false);
                InteractionInfo.AddInfoComponent(toolInfo);
                DropToolAnimator dropAnimator = new DropToolAnimator(player, hammer);
                dropAnimator.Animate(() =>
                {
                    // The hammer is lost before MovePlayer, so the inventory no longer holds it
                    // while the player enters the water.
                    player.Inventory.Lose(hammer);
                    MovePlayer();
                });
            }
        }
    }
}

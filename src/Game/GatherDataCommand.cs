/*
 * Collects a data point. The node's element is used as an IDataPoint for its animator and as an
 * IGizmo for the hint position. Perform records a gather interaction, publishes the hint and marks
 * the data point used before the animation starts, so it already counts as used while the
 * animation plays. When the animation ends, Completed is set and an ItemCollectedEvent is
 * published.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /* A command that makes the player pick a gatherable */
    public class GatherDataCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Node dataNode;

        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        public GatherDataCommand(Player player, LevelGraph graph, Node dataNode)
        {
            this.player = player;
            this.dataNode = dataNode;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            // The direct cast throws if the element is not an IDataPoint.
            IDataPoint dp = (IDataPoint)dataNode.SourceElement;
            var animator = new GatherDataAnimator(player, dataNode, dp.AnimatorWrapper);
            this.InteractionInfo.AddInfoComponent(new GatherDataInteractionInfo(dp));
            var dataPosition = (dataNode.SourceElement as IGizmo).GizmoPosition();
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(CommandConstants.GATHER_DATA_COMMAND, player.CurrentNode.SurfacePosition, null, dataPosition, dataNode.SurfacePosition));
            dp.Used = true;
            
            animator.Animate(() =>
            {
                Completed = true;
                GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<ItemCollectedEvent>(new ItemCollectedEvent());
            });    
        }
    }
}

/*
 * Queues a left or right command on a directional switch without any animation. Perform publishes
 * a hint whose command constant follows the direction, stores the direction as the switch's
 * PendingCommand and marks the graph around the switch node dirty. Completed is set synchronously,
 * before Perform returns.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /* A command that makes the player manipulate a switch */
    public class DirectionalSwitchCommand : IPuzzleCommand
    {
        private readonly Player player;
        private readonly Node switchNode;
        private readonly LevelGraph graph;
        private readonly Vector3 gizmoPosition;

        private readonly DirectionCommand command;
        
        
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }

        
        public DirectionalSwitchCommand(Player player, LevelGraph graph, Node switchNode, 
            Vector3 gizmoPosition, DirectionCommand command)
        {
            this.player = player;
            this.graph = graph;
            this.switchNode = switchNode;
            this.gizmoPosition = gizmoPosition;
            this.command = command;
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            // Any direction other than Left maps to the right-switch hint.
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<HintEntry>(new HintEntry(command == DirectionCommand.Left ? CommandConstants.SWITCH_LEFT_COMMAND : CommandConstants.SWITCH_RIGHT_COMMAND, player.CurrentNode.SurfacePosition, null, gizmoPosition, switchNode.SurfacePosition));
            // The direct cast throws if the node's element is not an IDirectionalSwitch.
            IDirectionalSwitch mySwitch = (IDirectionalSwitch) switchNode.SourceElement;
            mySwitch.PendingCommand = command;
            graph.MarkSurroundingDirty(switchNode);
            Completed = true;
        }
    }
}

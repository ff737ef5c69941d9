/*
 * Shows a switch button for the given switch node. Once the button reports input, it returns a
 * SwitchCommand for the player, the graph and that switch; until then GetCommand returns null.
 * Dispose releases the helper.
 */
using System;
using UnityEngine;

namespace Game {
    public class SwitchInput : IPuzzleInput, IDisposable {
        private readonly SwitchInputHelper inputHelper;
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly Node switchObject;

        public SwitchInput(Player player, LevelGraph graph, Node switchObject){
            this.player = player;
            this.graph = graph;
            this.switchObject = switchObject;
            this.inputHelper = new SwitchInputHelper(player, switchObject);
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            if (inputHelper.InputReceived) {
                return new SwitchCommand(player, graph, switchObject);
            }
            return null;
        }
    }
}

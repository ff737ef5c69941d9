/*
 * Lets the player walk along one of the given links. A MoveInputHelper waits for mouse, controller
 * or swipe input in a direction matching a link. GetCommand returns a WalkCommand for the detected
 * link, or null until one is found. Dispose stops the helper listening.
 */
using System;
using System.Collections.Generic;

namespace Game {
    public class WalkInput : IPuzzleInput, IDisposable {
        private readonly MoveInputHelper    inputHelper;
        private readonly Player             player;

        public WalkInput(Player player, List<Link> links) {
            this.player         = player;
            this.inputHelper    = new MoveInputHelper(player, links);
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            return CreateCommand();
        }
        
        private WalkCommand CreateCommand() {
            if (inputHelper.DetectedLink != null) {
                return new WalkCommand(player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
}

/*
 * Lets the player swim along one of the given links. A MoveInputHelper watches mouse, controller
 * or swipe input for a direction that matches a link. GetCommand returns a SwimCommand for the
 * detected link, or null before one is found. Dispose stops the helper listening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class SwimInput : IPuzzleInput, IDisposable {
        private readonly MoveInputHelper inputHelper;
        private readonly Player player;
        
        public SwimInput(Player player, List<Link> links){
            this.player = player;
            this.inputHelper = new MoveInputHelper(player, links);
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            return CreateCommand();
        }
        
        private SwimCommand CreateCommand() {
            if (inputHelper.DetectedLink != null) {
                return new SwimCommand(player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
}

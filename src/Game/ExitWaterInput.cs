/*
 * Turns a move that MoveInputHelper detects along one of the given links into an ExitWaterCommand.
 * Dispose hands cleanup of the input components to the helper.
 */
using System.Collections.Generic;

namespace Game
{
    public class ExitWaterInput : IPuzzleInput
    {
        readonly MoveInputHelper inputHelper;
        readonly Player player;
        
        public ExitWaterInput(Player player, List<Link> links)
        {
            this.player = player;
            inputHelper = new MoveInputHelper (player, links);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion
        
        public IPuzzleCommand GetCommand()
        {
            return CreateCommand ();
        }
        
        ExitWaterCommand CreateCommand()
        {
            // Returns null while no link has been detected.
            if (inputHelper.DetectedLink != null) {
                return new ExitWaterCommand(player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
}

/*
 * Turns a move that MoveInputHelper detects along the given links into an EnterWaterCommand. The
 * helper owns the input components, so Dispose passes straight to it.
 */
using System.Collections.Generic;

namespace Game
{
    public class EnterWaterInput : IPuzzleInput
    {
        readonly MoveInputHelper inputHelper;
        readonly Player player;
        
        public EnterWaterInput(Player player, List<Link> links)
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
        
        EnterWaterCommand CreateCommand()
        {
            // Returns null while no link is detected, so the caller keeps polling.
            if (inputHelper.DetectedLink != null) {
                return new EnterWaterCommand(player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
}

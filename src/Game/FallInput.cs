/*
 * Turns a move that MoveInputHelper detects along the given links into a FallCommand for the
 * player. Dispose passes cleanup of the input components on to the helper.
 */
using System.Collections.Generic;

namespace Game
{
    public class FallInput : IPuzzleInput
    {
        readonly MoveInputHelper inputHelper;
        readonly Player player;
        
        public FallInput(Player player, List<Link> links)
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
        
        FallCommand CreateCommand()
        {
            // Returns null while no link is detected, so the caller keeps polling.
            if (inputHelper.DetectedLink != null) {
                return new FallCommand(player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
}

/*
 * Places a button at the vehicle entrance node's gizmo and, once it is pressed, yields an
 * EnterVehicleCommand for that entrance. The button is built by ExitVehicleHelper, so entering and
 * exiting use the same ExitButton prefab.
 */
using Fenralor.Utils.Services;

namespace Game
{
    public class EnterVehicleInput : IPuzzleInput
    {
        readonly InteractionInputHelper inputHelper;
        readonly Player player;
        readonly LevelGraph graph;
        readonly Node vehicleEntrance;
        
        public EnterVehicleInput (Player player, LevelGraph graph, Node vehicleEntrance)
        {
            this.player = player;
            this.graph = graph;
            this.vehicleEntrance = vehicleEntrance;
            this.inputHelper = new ExitVehicleHelper (player, vehicleEntrance);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion
        
        public IPuzzleCommand GetCommand()
        {
            // Returns null until the press. Neither InteractionInputHelper nor ExitVehicleHelper
            // clears InputReceived, so every later poll also returns a new command.
            if (inputHelper.InputReceived) {
                return new EnterVehicleCommand (player, graph, vehicleEntrance);
            }
            
            return null;
        }
    }
}

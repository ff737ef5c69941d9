/*
 * Places an exit button at a vehicle node's gizmo and turns a press on it into an
 * ExitVehicleCommand toward a target node. ExitVehicleHelper builds the single button and
 * registers it through InteractionInputHelper, which highlights the node and records the press.
 * ExitVehicleInput only polls that flag.
 */
using Fenralor.Utils.Services;

namespace Game
{
    public class ExitVehicleHelper : InteractionInputHelper
    {
        public ExitVehicleHelper(Player player, Node node)
        {
            // The node's element must implement IGizmo, since the cast result is used without a
            // null check.
            var prefabs = GlobalServiceLocator.Instance.Get<InteractionPrefabs>();
            var gizmo = node.SourceElement as IGizmo;
            var forward = gizmo.GizmoForward();
            var position = gizmo.GizmoPosition();
            // The button is spawned facing the gizmo's forward direction and tinted with the
            // current chapter colour by the prefab service.
            var inputComponent = prefabs.InstantiateInteractionPrefab(InteractionPrefabs.InteractionType.ExitButton, position, forward);
            AddInteractor(inputComponent, node);
        }
    }
    
    public class ExitVehicleInput : IPuzzleInput
    {
        readonly InteractionInputHelper inputHelper;
        readonly Player player;
        readonly LevelGraph graph;
        readonly Node vehicleExit;
        readonly Node target;
        
        public ExitVehicleInput (Player player, LevelGraph graph, Node vehicleExit, Node target)
        {
            this.player = player;
            this.graph = graph;
            this.target = target;
            this.vehicleExit = vehicleExit;
            // The button is anchored at vehicleExit, not at the target node.
            this.inputHelper = new ExitVehicleHelper (player, vehicleExit);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion
        
        public IPuzzleCommand GetCommand()
        {
            // Returns null until the exit button is pressed.
            if (inputHelper.InputReceived) {
                return new ExitVehicleCommand (player, graph, vehicleExit, target);
            }
            
            return null;
        }
    }
}

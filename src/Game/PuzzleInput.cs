/*
 * Several puzzle inputs, each pairing a command type with a helper that places input components
 * and records a press. ClimbInput relies on the link that MoveInputHelper detects. CollectInput
 * and DirectionalSwitchInput use InteractionInputHelper subclasses defined here. DropItemInput
 * uses its own helper, which maps plank buttons to drop positions. Each GetCommand returns null
 * until its helper reports input, and each Dispose hands cleanup to the helper.
 */
using System.Collections.Generic;
using System;
using Fenralor.Utils.Services;
using Fenralor.Utils;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Builds a ClimbCommand along whichever of the given links MoveInputHelper detects.
    /// </summary>
    public class ClimbInput : IPuzzleInput
    {
        readonly MoveInputHelper inputHelper;
        readonly Player player;
        
        public ClimbInput(Player player, List<Link> links)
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
        
        ClimbCommand CreateCommand()
        {
            // Returns null while no link has been detected.
            if (inputHelper.DetectedLink != null) {
                return new ClimbCommand (player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
    
    /// <summary>
    /// Offers one collect button on the given node and yields a PickUpCommand for that node once
    /// the button is pressed.
    /// </summary>
    public class CollectInput : IPuzzleInput
    {
        readonly CollectInputHelper inputHelper;
        readonly Player player;
        readonly Node collectible;
        
        public CollectInput(Player player, Node collectible)
        {
            this.player = player;
            this.collectible = collectible;
            this.inputHelper = new CollectInputHelper (player, collectible);
        }
        
        #region IDisposable implementation		
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion
        
        public IPuzzleCommand GetCommand()
        {
            // InputReceived stays true after the first press, so each later poll also returns a
            // new command.
            if (inputHelper.InputReceived) {
                return new PickUpCommand (player, collectible);
            }
            
            return null;
        }
    }
    
    /// <summary>
    /// Places a single CollectButton at the collectible's gizmo, facing its forward direction. The
    /// element must implement IGizmo.
    /// </summary>
    public sealed class CollectInputHelper : InteractionInputHelper
    {
        public CollectInputHelper(Player player, Node collectible)
        {
            var gizmo = collectible.SourceElement as IGizmo;
            var pos = gizmo.GizmoPosition ();
            var forw = gizmo.GizmoForward ();
            var icomp = GenerateInputComponent(InteractionPrefabs.InteractionType.CollectButton, pos, forw); 
            AddInteractor(icomp, collectible);
        }
    }
    
    /// <summary>
    /// Yields a DirectionalSwitchCommand carrying the shifted button position and the direction
    /// fixed at construction.
    /// </summary>
    public class DirectionalSwitchInput : IPuzzleInput
    {
        readonly DirectionalSwitchInputHelper inputHelper;
        readonly Player player;
        readonly LevelGraph graph;
        readonly Node switchObject;
        
        public DirectionalSwitchInput(Player player, LevelGraph graph, Node switchObject, DirectionCommand command)
        {
            this.player = player;
            this.graph = graph;
            this.switchObject = switchObject;
            inputHelper = new DirectionalSwitchInputHelper(player, switchObject, command);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion

        public IPuzzleCommand GetCommand()
        {
            if (inputHelper.InputReceived) {
                // Position and direction come from the helper, so the command receives the
                // sideways-shifted button position rather than the raw gizmo position.
                return new DirectionalSwitchCommand(player, graph, switchObject, inputHelper.GizmoPosition, inputHelper.Direction);
            }
            return null;
        }
    }
    
    public sealed class DirectionalSwitchInputHelper : InteractionInputHelper
    {
        /// <summary>
        /// The gizmo position moved sideways toward the button's side.
        /// </summary>
        public Vector3 GizmoPosition { get; private set; }
        public DirectionCommand Direction { get; private set; }
        
        public DirectionalSwitchInputHelper(Player player, Node node, DirectionCommand direction)
        {
            var prefabs = GlobalServiceLocator.Instance.Get<InteractionPrefabs>();
            var gizmo = node.SourceElement as IGizmo;
            var forw = gizmo.GizmoForward();
            var pos = gizmo.GizmoPosition();
            
            Direction = direction;
            // Any direction other than Left gets the right-hand button.
            var interactionType = direction == DirectionCommand.Left ? InteractionPrefabs.InteractionType.SwitchButtonLeft : InteractionPrefabs.InteractionType.SwitchButtonRight;
            // Cross(forward, up) is horizontal and perpendicular to forward; for a unit horizontal
            // forward it is 0.35 units long. For forward (0,0,1) it is (-1,0,0), so sideOffset is
            // (-0.35,0,0): Left then adds (0.35,0,0) and Right adds (-0.35,0,0). A vertical
            // forward gives no offset.
            var sideOffset = (Vector3.Cross(forw, Vector3.up) * 0.35f);
            var buttonOffset = direction == DirectionCommand.Left ? -sideOffset : sideOffset; 
            GizmoPosition = pos + buttonOffset;
            
            // The button is spawned at the shifted position, so the left and right buttons of one
            // switch do not overlap.
            var icomp = prefabs.InstantiateInteractionPrefab(interactionType, GizmoPosition, forw);
            
            AddInteractor(icomp, node);
        }
    }
    
    /// <summary>
    /// Spawns a plank button at each candidate position and yields a DropItemCommand that drops the
    /// item at the position whose plank was pressed.
    /// </summary>
    public class DropItemInput : IPuzzleInput
    {
        readonly Player player;
        readonly DropItemInputHelper inputHelper;
        readonly Node item;
        
        public DropItemInput(Player player, Node item, IEnumerable<Vector3> positions)
        {
            this.player = player;
            this.item = item;
            inputHelper = new DropItemInputHelper(player, positions);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion
        
        public IPuzzleCommand GetCommand()
        {
            if (inputHelper.InputReceived) {
                return new DropItemCommand(player, item, inputHelper.InteractionPosition);
            }
            return null;
        }
    }
    
    /// <summary>
    /// Works like InteractionInputHelper but maps each component to a world position rather than a
    /// node, and it highlights nothing.
    /// </summary>
    public class DropItemInputHelper : IDisposable
    {
        readonly Dictionary<IInputComponent, Vector3> interactors;
        public Vector3 InteractionPosition { get; private set; }
        public bool InputReceived { get; private set; }
        
        public DropItemInputHelper(Player player, IEnumerable<Vector3> positions)
        {
            interactors = new Dictionary<IInputComponent, Vector3> ();
            var prefabs = GlobalServiceLocator.Instance.Get<InteractionPrefabs>();
            
            foreach (var pos in positions) {
                // Each plank faces away from the player's current surface position. For example,
                // with the player at (0,0,0) and a position at (2,0,0), forward is (1,0,0).
                var forw = (pos - player.CurrentNode.SurfacePosition).normalized;
                var icomp = prefabs.InstantiateInteractionPrefab(InteractionPrefabs.InteractionType.Plank, pos, forw);
                icomp.OnInputReceived += OnInputReceived;
                // Keys are the components, so duplicate positions still get separate planks.
                interactors.Add(icomp, pos);
                GlobalServiceLocator.Instance.Get<InputComponentSelectionService>().RegisterInputComponent(icomp);
            }
        }
        
        void OnInputReceived (IInputComponent c)
        {
            InputReceived = true;
            // A later press overwrites the stored position, and InputReceived stays true.
            InteractionPosition = interactors [c];
        }
        
        #region IDisposable implementation
        public void Dispose ()
        {
            // Unregisters each plank from the selection service before disposing it, undoing the
            // constructor's registration.
            foreach (var icomp in interactors.Keys) {
                GlobalServiceLocator.Instance.Get<InputComponentSelectionService>().UnregisterInputComponent(icomp);
                icomp.Dispose ();
            }
        }
        #endregion
    }
}

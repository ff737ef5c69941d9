/*
 * Base for helpers that place one input component per interactable node and report which node was
 * chosen. Subclasses call AddInteractor from their constructors; it subscribes to the component,
 * maps it to its node, highlights the node and registers the component with the selection service.
 * A press sets InputReceived and InteractedObject, which the owning input class polls. Dispose
 * undoes the highlight and the registration for each component and disposes it.
 */
using System.Collections.Generic;
using System;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public abstract class InteractionInputHelper : IDisposable
    {
        InteractionPrefabs prefabs;
        InputComponentSelectionService inputComponentSelectionService;
        /// <summary>
        /// Keyed by component, so adding the same component twice throws, because Dictionary.Add
        /// rejects duplicate keys.
        /// </summary>
        protected readonly Dictionary<IInputComponent, Node> interactors = new Dictionary<IInputComponent, Node>();
        
        protected InteractionPrefabs Prefabs 
        { 
            // Fetched from the global service locator on first use and cached after that.
            get { return prefabs ?? (prefabs = GlobalServiceLocator.Instance.Get<InteractionPrefabs>() ); }
        }
        
        protected InputComponentSelectionService InputComponentSelectionService 
        { 
            get 
            { 
                return inputComponentSelectionService ?? 
                    (inputComponentSelectionService = GlobalServiceLocator.Instance.Get<InputComponentSelectionService>()); 
            }
        }
        
        public Dictionary<IInputComponent, Node> Interactors { get { return interactors; } }
        public bool InputReceived { get; protected set; }
        /// <summary>
        /// Node of the most recently pressed component; null until the first press.
        /// </summary>
        public Node InteractedObject { get; protected set; }
        
        #region IDisposable implementation
        /// <summary>
        /// Clears each node's highlight and drops its button from the selection service before
        /// disposing it, undoing what AddInteractor set.
        /// </summary>
        public void Dispose()
        {
            // Disposing a component does not change the dictionary, so iterating its keys stays
            // valid.
            foreach (var sender in interactors.Keys) {
                var node = interactors[sender];
                SetHighlight(node, false);
                InputComponentSelectionService.UnregisterInputComponent(sender);
                sender.Dispose();
            }
        }
        #endregion
        
        protected IInputComponent GenerateInputComponent(InteractionPrefabs.InteractionType interactionType, 
                                                         Vector3 gizmoPos, Vector3 gizmoForward)
        {
            // Returns null when no prefab is registered for the type.
            return Prefabs.InstantiateInteractionPrefab(interactionType, gizmoPos, gizmoForward); 
        }
        
        /// <summary>
        /// Nodes whose element does not implement IHighlighted are skipped.
        /// </summary>
        protected void SetHighlight(Node node, bool active = true)
        {
            var highlight = node.SourceElement as IHighlighted;
            if (highlight != null) {
                if (active) {
                    highlight.SetHighlightActive();
                }
                else {
                    highlight.SetHighlightInactive();
                }
            }
        }
        
        protected virtual void AddInteractor(IInputComponent interactor, Node node)
        {
            interactor.OnInputReceived += OnInputReceived;
            // each component corresponds to an interactable
            interactors.Add(interactor, node);
            
            SetHighlight(node);
            InputComponentSelectionService.RegisterInputComponent(interactor);
        }
        
        /// <summary>
        /// Throws if the sender was never added. Later presses overwrite InteractedObject, and
        /// InputReceived stays true once it is set.
        /// </summary>
        protected void OnInputReceived(IInputComponent c)
        {
            InputReceived = true;
            InteractedObject = interactors[c];
        }
    }
}

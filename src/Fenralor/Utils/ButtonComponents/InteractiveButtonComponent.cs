/*
 * Button version of the interaction component: it lets callers add and remove submit callbacks on
 * the button's onClick, and it drops pointer click, down and up events while the button is not
 * interactable. On down and up it also drives the press state of a TvOS button component when one
 * is referenced. Each submit callback is stored with the UnityAction that wraps it, and removal
 * needs that same wrapper.
 */
using System;
using Fenralor.Utils.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Fenralor.Utils.ButtonComponents
{
    [RequireComponent(typeof(Button))]
    public class InteractiveButtonComponent : InteractiveComponent<Button>
    {
        [SerializeField]
        private bool ignoreDisableInteraction;
        private Button button;
        private TvOSButtonComponent tvOsButtonComponent;
        /// <summary>
        /// Maps each callback to the wrapper delegate added to onClick; the wrapper is a new
        /// instance per subscription, so only this stored instance can remove it.
        /// </summary>
        private readonly Dictionary<Action, UnityEngine.Events.UnityAction> subscribedActions = new Dictionary<Action, UnityEngine.Events.UnityAction>();

        public Graphic TargetGraphic
        {
            get { return button.targetGraphic; }
            set { button.targetGraphic = value; }
        }

        public override bool IgnoreDisableInteraction
        {
            get { return ignoreDisableInteraction; }
            set { ignoreDisableInteraction = value; }
        }
        
        protected virtual void Awake()
        {
            button = transform.GetComponent<Button>();
        }

        public void SubscribeToSubmit(Action callback)
        {
            var action = new UnityEngine.Events.UnityAction(() => callback());
            Component.onClick.AddListener(action);
            // Subscribing the same callback twice makes Add throw an ArgumentException, and the
            // listener added on the line before stays on onClick.
            subscribedActions.Add(callback, action);
        }

        public void UnsubscribeToSubmit(Action callback)
        {
            // Unknown callbacks are ignored, so unsubscribing twice or before subscribing does
            // nothing.
            if (subscribedActions.ContainsKey(callback))
            {
                Component.onClick.RemoveListener(subscribedActions[callback]);
                subscribedActions.Remove(callback);
            }
        }

        public void ClearAllSubmits()
        {
            // Only listeners added through SubscribeToSubmit are removed; those of other
            // components, such as the click animation and audio, stay.
            foreach (var action in subscribedActions.Values)
            {
                Component.onClick.RemoveListener(action);
            }
            subscribedActions.Clear();
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Pointer events still reach a button that is not interactable; returning here keeps
            // the base class from raising OnPointerClickEvent for it.
            if (!Component.IsInteractable())
            {
                return;
            }

            base.OnPointerClick(eventData);
        }

        /// <summary>
        /// This is the function which is called when a pointer, like
        /// the cursor in the game or another touch type, presses down on a button.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!Component.IsInteractable())
            {
                return;
            }

            base.OnPointerDown(eventData);

            if (tvOsButtonComponent)
            {
                // Down shrinks the button to its click scale and marks it pressed, which stops its
                // onClick handler from playing the click animation.
                tvOsButtonComponent.Down();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (!Component.IsInteractable())
            {
                return;
            }

            base.OnPointerUp(eventData);

            if (tvOsButtonComponent)
            {
                // Clearing the flag on release lets the TvOS component's onClick handler play the
                // click animation again.
                tvOsButtonComponent.ReceivedDown = false;
            }
        }
    }
}

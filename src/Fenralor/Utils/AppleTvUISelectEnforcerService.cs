/*
 * Keeps a UI element selected for controller navigation. On any frame where the event system has
 * no selection, it selects the most recently added live entry of ValidSelectableButtons. Each
 * state-entered event clears the selection, so the next frame picks again from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenralor.Utils
{
    public class AppleTvUISelectEnforcerService : IService
    {
        /// <summary>
        /// Update selects the last live entry here, so the order of entries decides which one gets
        /// focus.
        /// </summary>
        public List<Selectable> ValidSelectableButtons { get; set; }
        public AppleTvUISelectEnforcerService(IEventDispatcher eventChannel, ICallbackService unityCallbackService)
        {
            ValidSelectableButtons = new List<Selectable>();
            eventChannel.Subscribe<OnStateEnteredEvent>(OnStateEntered);
            unityCallbackService.UpdateEvent += Update;
        }

        private void OnStateEntered(OnStateEnteredEvent onStateEnteredEvent)
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
        }

        private void OnStateExited(OnStateEnteredEvent onStateEnteredEvent)
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
        }

        private void Update()
        {
            // Runs only while nothing is selected, so a selection made elsewhere is left alone.
            // For example, with [A, destroyed B, C], B is removed and C is selected.
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == null)
            {
                // Unity's overloaded == treats destroyed objects as null, so this also catches
                // buttons whose objects were destroyed. The array copy avoids removing from the
                // list while enumerating it.
                var nullElements = ValidSelectableButtons.Where(elem => elem == null).ToArray();
                foreach (var nullElement in nullElements)
                {
                    ValidSelectableButtons.Remove(nullElement);
                }

                var numberOfValidElements = ValidSelectableButtons.Count;
                if (numberOfValidElements > 0)
                {
                    EventSystem.current.SetSelectedGameObject(ValidSelectableButtons[numberOfValidElements - 1].gameObject);
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }
    }
}

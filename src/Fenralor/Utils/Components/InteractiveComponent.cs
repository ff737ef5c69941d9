/*
 * Generic base class that links a Selectable of type T to its sibling settings, audio,
 * default-selection and TvOS components, and raises Unity's pointer and selection callbacks again
 * as C# events. The sibling lookups run lazily in Initialize, which is triggered by the Component
 * or SettingsComponent getters or by SetInteractive, so no Awake ordering is needed. EnableInput
 * and DisableInput switch the control on and off for input blocking. SetInteractive records the
 * intended state that EnableInput honours and sends it through the settings component when one
 * exists.
 */
using System;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenralor.Utils.Components
{
    [DisallowMultipleComponent]
    public abstract class InteractiveComponent<T> : MonoBehaviour, IInputToggler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler where T : Selectable
    {
        private T component;
        private TvOSComponent<T> tvOsComponent;
        
        private SettingsComponent<T> settingComponent;
        private AudioComponent<T> audioComponent;
        private DefaultSelectedComponent<T> defaultSelectedComponent;
        
        private bool initialized;
        /// <summary>
        /// Intended interactivity, first taken from IsInteractable in Initialize and then changed
        /// only by SetInteractive; EnableInput and DisableInput leave it alone, so re-enabling
        /// input brings back this state.
        /// </summary>
        private bool interactive;

        public T Component
        {
            get
            {
                if (!initialized)
                {
                    Initialize();
                }
                
                return component;
            }
        }

        public virtual bool IgnoreDisableInteraction
        {
            get; set;
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<PointerEventData> OnPointerClickEvent = data => { };
        public event Action<PointerEventData> OnPointerDownEvent = data => { };
        public event Action<PointerEventData> OnPointerUpEvent = data => { };
        public event Action<PointerEventData> OnPointerEnterEvent = data => { };
        public event Action<PointerEventData> OnPointerExitEvent = data => { };
        public event Action<BaseEventData> OnSelectEvent = data => { };
        public event Action<BaseEventData> OnDeselectEvent = data => { };
        public event Action<bool> OnInteractivityChangedEvent = value => { };

        protected SettingsComponent<T> SettingsComponent
        {
            get
            {
                if (!initialized)
                {
                    Initialize();
                }

                return settingComponent;
            }
        }

        private void Initialize()
        {
            initialized = true;
            // Sibling lookups are done only once; a component added to the object later is not
            // found, and a missing one stays null, which every use below checks for.
            component = GetComponent<T>();
            interactive = component.IsInteractable();
            settingComponent = GetComponent<SettingsComponent<T>>();
            audioComponent = GetComponent<AudioComponent<T>>();
            defaultSelectedComponent = GetComponent<DefaultSelectedComponent<T>>();
            tvOsComponent = GetComponent<TvOSComponent<T>>();
            
            GlobalServiceLocator.Instance.Get<UnityEventSystemService>();
        }

        public virtual void EnableInput()
        {
            // A control marked non-interactive through SetInteractive stays disabled when input is
            // enabled again.
            if (IgnoreDisableInteraction || !interactive || Component == null)
            {
                return;
            }

            Component.interactable = true;
            // Subscribers are notified only after interactable has already changed.
            OnInteractivityChangedEvent(true);

            if (defaultSelectedComponent != null)
            {
                // Enabling input again also restores default focus when that component has
                // SelectByDefault set.
                defaultSelectedComponent.SetAsActiveComponentIfNeeded();
            }
        }

        public virtual void DisableInput()
        {
            // interactive is not checked here, so disabling an already non-interactive control
            // still raises the event with false.
            if (IgnoreDisableInteraction || Component == null)
            {
                return;
            }

            Component.interactable = false;
            OnInteractivityChangedEvent(false);
        }

        /// <summary>
        /// These handlers only pass the call on to the matching event; subclasses override them to
        /// filter, as InteractiveButtonComponent does for buttons that are not interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            OnPointerClickEvent(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            OnPointerDownEvent(eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            OnPointerUpEvent(eventData);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            OnPointerExitEvent(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            OnPointerEnterEvent(eventData);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            OnSelectEvent(eventData);
            // Changes in selection are also passed to the TvOS component, if present, after the
            // event subscribers have run.
            if (tvOsComponent)
            {
                tvOsComponent.Select();
            }
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            OnDeselectEvent(eventData);
            if (tvOsComponent)
            {
                tvOsComponent.DeSelect();
            }
        }

        public void RefocusOnDefault()
        {
            if (defaultSelectedComponent)
            {
                // Forcing focus ignores SelectByDefault but still requires the control to be
                // interactable.
                defaultSelectedComponent.SetAsActiveComponentIfNeeded(true);
            }
        }

        public void SetInteractive(bool interactive)
        {
            if (!initialized)
            {
                Initialize();
            }

            // Stored before the settings call so that a later EnableInput honours the new value.
            this.interactive = interactive;

            SettingsComponent<T>.Data data = new SettingsComponent<T>.Data
            {
                Interactive = interactive
            };

            // The Data copies the present audio and default-selection values so they travel
            // alongside the new Interactive flag; when a sibling is missing, those fields keep
            // their Data defaults.
            if (audioComponent != null)
            {
                data.SendAudioEvent = audioComponent.SendAudioEvent;
                data.AudioType = audioComponent.AudioType;
            }

            if (defaultSelectedComponent != null)
            {
                data.SelectByDefault = defaultSelectedComponent.SelectByDefault;
            }

            // The settings getter initializes if needed; without a settings component the control is
            // set directly.
            if (SettingsComponent != null)
            {
                SettingsComponent.SetData(data);
            }
            else if (component != null)
            {
                // component was set by the Initialize call this method guarantees, so the check
                // only guards a missing Selectable.
                component.interactable = interactive;
            }
        }
    }
}

/*
 * A clickable world-space button that reports a press through OnInputReceived. A press comes
 * either from a touch or mouse release over its collider, or, while the controller scheme is
 * active and the button is selected, from one of four mapped controller buttons. Selection is
 * mirrored into the animator's Selected bool and is cleared when the input scheme changes, when
 * the pointer leaves, or when a pointer press is reported. A reported press also raises a UI audio
 * event on the global event bus. Awake must run before Update, OnDestroy or Dispose, since all of
 * them use the services it fetches.
 */
using System;
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class ButtonInput : MonoBehaviour, IInputComponent
    {
        public event InputReceivedEvent OnInputReceived;
        /// <summary>
        /// Audio type name sent in the UIAudioEvent raised on a reported press.
        /// </summary>
        [SerializeField, Fenralor.Utils.ConstantTag(typeof(string), typeof(UIAudioType))]
        String uiAudioType;
        
        [SerializeField]
        Animator animator;
        public Vector3 Position { get { return transform.position; } }
        public bool Selected { get; private set; }
        /// <summary>
        /// Set in OnDestroy so that Dispose does not destroy a game object Unity has already
        /// destroyed.
        /// </summary>
        bool destroyed;
        
        GlobalEvents globalEvents;
        InputSchemeService inputSchemeService;
        ControllerInputMappingService controllerMappingService;
        ControllerInputMappingService.ControllerMapping currentMapping;
        
        protected void Awake()
        {
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents> ();
            inputSchemeService = GlobalServiceLocator.Instance.Get<InputSchemeService> ();
            controllerMappingService = GlobalServiceLocator.Instance.Get<ControllerInputMappingService> ();
            
            // This subscription is removed again in both OnDestroy and Dispose.
            inputSchemeService.InputSchemeChangedEvent += OnInputSchemeChanged;
            
            // Select writes to the animator, so the animator field must be assigned before Awake
            // runs.
            Select (false);
        }
        
        void OnInputSchemeChanged (InputSchemeService.InputScheme newScheme)
        {
            Select (false);
        }
        
        /// <summary>
        /// Unity calls this on each frame the pointer is over the collider. Hovering selects the
        /// button, but a press counts only on the frame the first touch begins or the left mouse
        /// button is released.
        /// </summary>
        protected void OnMouseOver()
        {
            if (!Selected) {
                Select (true);	
            }
            
            bool touchBegan = false;
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                touchBegan = touch.phase == TouchPhase.Began;
            }
            
            if (!touchBegan && !Input.GetMouseButtonUp (0)) 
                return; 
            
            // cursor does not fire OnMouseUp event if clicked over uGUI, so we can check for fail input this way..
            bool overUI = Input.touchCount > 0 ? 
                EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId) : 
                EventSystem.current.IsPointerOverGameObject ();
            // A press that lands on uGUI is dropped and leaves the button selected.
            if (overUI) 
                return;
            
            // Selection is cleared before listeners are told of the press and before the sound is
            // raised.
            Select (false);
            if (OnInputReceived != null) {
                OnInputReceived (this);
            }
            
            globalEvents.Invoke (new UIAudioEvent (uiAudioType, 0f, null)); 
        }
        
        protected void OnMouseExit()
        {
            Select (false);
        }

        protected void Update()
        {
            // Controller presses are read here because OnMouseOver only reacts to the pointer. The
            // mapping is fetched again each frame, so a changed mapping takes effect at once.
            if (inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Controller) {
                currentMapping = controllerMappingService.GetCurrentMapping ();
                if (Selected) {
                    if (Input.GetButtonDown (currentMapping.Button0) ||
                        Input.GetButtonDown (currentMapping.LeftShoulderButton) ||
                        Input.GetButtonDown (currentMapping.RightShoulderButton) ||
                        Input.GetButtonDown (currentMapping.RightStickButton)) {
                        // Unlike the pointer path, the sound plays only when a listener is
                        // subscribed, and the button stays selected.
                        if (OnInputReceived != null) {
                            OnInputReceived (this);
                            
                            globalEvents.Invoke (new UIAudioEvent (uiAudioType, 0f, null));
                        }
                    }
                }
            }
        }
        
        void OnDestroy()
        {
            inputSchemeService.InputSchemeChangedEvent -= OnInputSchemeChanged;
            
            Select (false);
            destroyed = true;
        }
        
        #region IInputComponent implementation
        public void Select(bool selected)
        {
            Selected = selected;
            animator.SetBool ("Selected", selected);
        }
        #endregion
        #region IDisposable implementation
        /// <summary>
        /// Unsubscribes and then destroys the game object unless Unity already has. The OnDestroy
        /// that follows unsubscribes again, which does nothing once the handler is gone.
        /// </summary>
        public void Dispose()
        {
            inputSchemeService.InputSchemeChangedEvent -= OnInputSchemeChanged;
            
            if (!destroyed)
            {
                Select (false);
                Destroy (gameObject);
            }
        }
        #endregion
    }
}

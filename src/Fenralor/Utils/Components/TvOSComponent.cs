/*
 * Base class for a Selectable-backed UI component that reacts to focus. Select tells the optional
 * AppleTvElementFocus it gained focus and, when animation is enabled, starts the subclass's
 * Animate coroutine. DeSelect reports the loss of focus, stops that coroutine and restores the
 * scale and position. Awake caches the Selectable and gets the input mapping and select-enforcer
 * services from the global locator. Start records the anchored position that DeSelect later puts
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils.InputHandling;
using Fenralor.Utils.Services;
using Fenralor.Utils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Components
{
    [DisallowMultipleComponent]
    public abstract class TvOSComponent<T> : MonoBehaviour where T : Selectable
    {
        public float selectScale = 1.3f;
        public AppleTvElementFocus elementFocus;
        
        private bool mimicTvOS;
        private bool animate;

        protected InputMappingService InputMappingService;
        
        public T Component
        {
            get { return component; }
        }

        /// <summary>
        /// Cached reference to the component.
        /// </summary>
        private T component;

        protected bool startPositionPicked;
        protected RectTransform trans;
        protected Vector2 startPosition;
        protected AppleTvUISelectEnforcerService buttonEnforcer;

        public AppleTvUISelectEnforcerService ButtonEnforcer
        {
            get { return buttonEnforcer; }
            set { buttonEnforcer = value; }
        }

        protected virtual void Awake()
        {
            component = GetComponent<T>();
            InputMappingService = GlobalServiceLocator.Instance.Get<InputMappingService>();
            animate = mimicTvOS || Application.platform == RuntimePlatform.tvOS;

            // Initialize the button enforcer.
            if(Application.isPlaying)
                buttonEnforcer = GlobalServiceLocator.Instance.Get<AppleTvUISelectEnforcerService>();
        }

        protected virtual void Start()
        {
            trans = GetComponent<RectTransform>();

            startPosition = trans.anchoredPosition;
        }

        protected abstract IEnumerator Animate();
        /// <summary>
        /// This method needs to be exposed according to the new UI setup and is used to select the appropriate component
        /// (e.g. RouletteCarouselButton)
        /// </summary>
        public virtual void Select()
        {
            if (elementFocus)
            {
                elementFocus.GainedFocus();
            }
            if (animate)
            {
                // Started by name so that StopCoroutine("Animate") in DeSelect can stop it. A
                // coroutine started from an IEnumerator instance is not stopped by its name.
                StartCoroutine("Animate");
            }
        }
    
        public virtual void DeSelect()
        {
            if (elementFocus)
            {
                elementFocus.LostFocus();
            }
            // Scale is reset before anything else, so changes made while selected are undone even
            // if Animate is stopped mid-run.
            transform.localScale = Vector3.one;
            StopCoroutine("Animate");
            // The start position is only restored once a subclass sets startPositionPicked.
            // Otherwise the current position is kept.
            if (startPositionPicked)
            {
                trans.anchoredPosition = startPosition;
            }
        }
    }
}

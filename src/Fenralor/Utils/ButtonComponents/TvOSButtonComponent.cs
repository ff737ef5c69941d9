/*
 * Adds press and selection motion to a Button. A click registered in Awake briefly shrinks the
 * button unless a press was already shown through Down. The Animate loop scales the button and
 * shifts it from its resting anchored position, following the raw axes of the current input
 * mapping. The resting position is read one frame after Start, and until then only the scale
 * changes.
 */
using System.Collections;
using Fenralor.Utils.Components;
using Fenralor.Utils.InputHandling;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ButtonComponents
{
    [RequireComponent(typeof(InteractiveButtonComponent))]
    public class TvOSButtonComponent : TvOSComponent<Button>
    {
        private bool receivedDown;
        private bool InputAvailable;
        [SerializeField]
        private float clickScale = 0.9f;

        public bool ReceivedDown
        {
            get { return receivedDown; }
            set { receivedDown = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            
            // Without an enabled Button no click listener is registered, so clicks never play the
            // shrink animation.
            if (!Component || Component.enabled == false) { return; }
            
            Component.onClick.AddListener(OnClickEvent);
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(SetStartDelayed());
        }
        
        protected IEnumerator SetStartDelayed()
        {
            // Waiting one frame before taking the anchored position means Animate changes only the
            // scale until startPositionPicked is set.
            yield return null;
            startPosition = trans.anchoredPosition;
            startPositionPicked = true;
        }

        private void OnClickEvent()
        {
            // A press already shown through Down skips the animation, and an inactive object
            // cannot start a coroutine.
            if (!receivedDown && gameObject.activeInHierarchy)
            {
                StartCoroutine(AnimateClick());
            }
        }

        private IEnumerator AnimateClick()
        {
            transform.localScale = Vector3.one * clickScale;
            var t = new Timer(0.2f, true);
            while (t)
            {
                yield return null;
            }
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Animates the button going back and forward when selected.
        /// </summary>
        protected override IEnumerator Animate()
        {
            trans = GetComponent<RectTransform>();
            while (true)
            {
                InputMappingService.InputMapping inputMap = InputMappingService.GetCurrentMapping();
                float x = Input.GetAxisRaw(inputMap.HorizontalAxis); 
                float y = Input.GetAxisRaw(inputMap.VerticalAxis);
                // Worked example: axes at (1, 1) give an offset of (10, 10) with magnitude about
                // 14.14, so the scale is selectScale + 14.14 / 10 * 0.025, about selectScale +
                // 0.035; with no input it is exactly selectScale.
                Vector2 offset = new Vector2(x, y) * 10f;
                transform.localScale = Vector3.one * (selectScale + offset.magnitude / 10f * 0.025f);

                if (startPositionPicked)
                {
                    // The offset is added to the stored resting position each frame rather than
                    // accumulated, so releasing the axes returns the button to rest.
                    trans.anchoredPosition = startPosition + offset;
                }
                yield return null;
            }
        }

        public void Down()
        {
            transform.localScale = Vector3.one * clickScale;
            receivedDown = true;
        }
    }
}

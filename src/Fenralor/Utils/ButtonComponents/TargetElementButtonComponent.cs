using Fenralor.Utils.UIElements;
using Fenralor.Utils.UIElements.VisualStateTargets;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ButtonComponents
{
    /// <summary>
    /// This component exists to handle buttons that have UIElements on them, such as a tooltip, background image, or other formats.
    /// This component is intended not to be interacted with directly since multiple of these buttons
    /// will all point to the same UIElement.
    /// </summary>
    [RequireComponent(typeof(InteractiveButtonComponent))]
    // LOCALE EXCEPTION: Designer locked.
    public class TargetElementButtonComponent : MonoBehaviour
    {
        [SerializeField]
        private UIElement targetElement;
        
        private Button button;

        protected void Awake()
        {
            button = GetComponent<Button>();

            // Without a target element the button keeps its own graphics.
            if (targetElement == null)
            {
                return;
            }
            
            // Set the way we visually show this button off the image if possible.
            var stateTarget = targetElement.Get<UIElementButtonStateTarget>();
            // With a state target, the button draws its states through that image, and the
            // selection element stays hidden until Select.
            if (stateTarget)
            {
                button.image = stateTarget.GetComponent<Image>();
                
                // Turn off the default color state since we use Image Sprite.
                var switcher = targetElement.Get<UIElementSelectionElementSetting>();
                if (switcher)
                {
                    switcher.gameObject.SetActive(false);
                }   
            }
            else
            {
                // Otherwise the first Graphic under the target, if any, becomes the transition
                // target.
                button.targetGraphic = targetElement.GetComponentInChildren<Graphic>();   
            }
        }
        
        /// <summary>
        /// Method to be called when this button wants to come into focus.
        /// This will set the active Color State on the button if there is one.
        /// </summary>
        public void Select()
        {
            if (targetElement == null)
            {
                return;
            }

            // The lookup is repeated on every call, so this works even before Awake has run.
            var switcher = targetElement.Get<UIElementSelectionElementSetting>();
            if (switcher)
            {
                switcher.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Method to be called when this button goes off focus.
        /// This will set the Color State off on the button if there is one.
        /// </summary>
        public void DeSelect()
        {
            if (targetElement == null)
            {
                return;
            }

            var switcher = targetElement.Get<UIElementSelectionElementSetting>();
            if (switcher)
            {
                switcher.gameObject.SetActive(false);
            }
        }
    }
}

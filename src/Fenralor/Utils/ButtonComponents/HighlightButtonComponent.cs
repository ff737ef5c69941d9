/*
 * Shows or hides a Button's highlighted sprite on demand by writing it straight into the button's
 * image, for buttons using the Sprite Swap transition; any other transition only logs an error.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ButtonComponents
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Button))]
    public class HighlightButtonComponent : MonoBehaviour
    {
        private Sprite normal;
        private Sprite highlight;
        private Button button;

        protected void Awake()
        {
            button = GetComponent<Button>();
        }

        public void SetHighlight(bool to)
        {
            if (button.transition == Selectable.Transition.SpriteSwap)
            {
                // The sprites are captured on the first call that finds both unset, so whatever
                // sprite the image shows at that moment becomes the normal sprite that later calls
                // restore.
                if (normal == null && highlight == null)
                {
                    normal = button.image.sprite;
                    highlight = button.spriteState.highlightedSprite;
                }

                button.image.sprite = (to) ? highlight : normal;
            }
            else
            {
                Logger.LogError("[UI]", this, "SetHighlight only works on FenralorButtons set to \"Sprite Swap\"");
            }
        }
    }
}

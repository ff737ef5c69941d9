/*
 * Focuses the open dropdown list's scroll view on its items. A click sets up the list found under
 * this object and focuses the current value. Vertical axis input marks a pending move, which the
 * next OnUpdateSelected applies to the selected item.
 */
using Fenralor.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game
{
    public class DropdownFocus : ScrollRectElementFocusHandler, IPointerClickHandler, IUpdateSelectedHandler
    {
        [SerializeField] private Dropdown dropdown;

        private bool hasConsumableInput;

        public void OnPointerClick(PointerEventData eventData)
        {
            ScrollRect scrollRect = GetComponentInChildren<ScrollRect>();
            if (scrollRect != null)
            {
                AutoPopulateItems(scrollRect);
                Focus(dropdown.value);
            }
        }

        public void Update()
        {
            // The flag is set on any frame with vertical input and cleared by OnUpdateSelected, so
            // each such frame allows one focus move.
            if (Mathf.Abs(Input.GetAxis("Vertical")) > 0 && hasConsumableInput == false)
            {
                hasConsumableInput = true;
            }
        }

        public void OnUpdateSelected(BaseEventData eventData)
        {
            if (hasConsumableInput == false)
            {
                return;
            }

            // Sets up the list on the first keyboard or controller move when no click has done so
            // yet.
            if (HasTargetScrollRect == false)
            {
                ScrollRect scrollRect = GetComponentInChildren<ScrollRect>();
                if (scrollRect != null)
                {
                    AutoPopulateItems(scrollRect);
                    Focus(dropdown.value);
                }
            }

            RectTransform contentTransform = eventData.selectedObject.GetComponent<RectTransform>();
            if (contentTransform != null)
            {
                Focus(contentTransform);
            }
            hasConsumableInput = false;
        }
    }
}

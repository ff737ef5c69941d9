/*
 * Drives a chapter button's Animator. The three public setters set or reset named triggers.
 * Pointer enter and exit, and select and deselect, set the Selected bool, so hovering and
 * selecting through the event system look the same.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using UnityEngine.EventSystems;

namespace Game
{
    public class ChapterButtonComponent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private Text title;
        [SerializeField] private Animator anim;

        public void SetActiveSelection(bool value) { SetOrResetTrigger("ActiveSelection", value); }
        public void SetHighlighted(bool value) { SetOrResetTrigger("Highlighted", value); }
        public void SetNormal(bool value) { SetOrResetTrigger("Normal", value); }

        /// <summary>
        /// Passing false resets a trigger that has not been consumed yet, so its pending transition
        /// is dropped.
        /// </summary>
        private void SetOrResetTrigger(string parameter, bool value)
        {
            if (value) anim.SetTrigger(parameter);
            else anim.ResetTrigger(parameter);
        }

        private void TranslateTitle(MissionChapter chapter)
        {
            // The localization term is the chapter value's string form under "Chapter Names/".
            title.text = I2.Loc.ScriptLocalization.Get($"Chapter Names/{chapter}");
        }

        public void OnPointerExit(PointerEventData eventData) { anim.SetBool("Selected",false); }

        public void OnPointerEnter(PointerEventData eventData) { anim.SetBool("Selected", true); }

        public void OnSelect(BaseEventData eventData) { anim.SetBool("Selected", true); }

        public void OnDeselect(BaseEventData eventData) { anim.SetBool("Selected", false); }
    }
}

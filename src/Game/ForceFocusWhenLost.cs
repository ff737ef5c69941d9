/*
 * Each frame, if the EventSystem has no selected object, asks the assigned button to refocus on
 * its default, so the UI regains a selection after losing it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Fenralor.Utils.ButtonComponents;

namespace Game
{
    public class ForceFocusWhenLost : MonoBehaviour
    {
        [SerializeField]
        private InteractiveButtonComponent button;

        protected void Update()
        {
            if (EventSystem.current.currentSelectedGameObject == null && button != null)
            {
                button.RefocusOnDefault();    
            }
        }
    }
}

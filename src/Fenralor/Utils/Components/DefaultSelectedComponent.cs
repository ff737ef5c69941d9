/*
 * Makes its Selectable the EventSystem's selected object at Start when SelectByDefault is set, and
 * lets callers ask for the same later, with an option to force it whatever the flag says.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenralor.Utils.Components
{
    [DisallowMultipleComponent]
    public abstract class DefaultSelectedComponent<T> : MonoBehaviour where T : Selectable
    {
        [SerializeField] 
        private bool selectByDefault;
        
        private T component;
        
        public bool SelectByDefault
        {
            get { return selectByDefault; }
            set { selectByDefault = value; }
        }

        protected void Awake()
        {
            component = GetComponent<T>();
        }

        protected void Start()
        {
            SetAsActiveComponentIfNeeded();
        }

        public void SetAsActiveComponentIfNeeded(bool forceFocus = false)
        {
            // forceFocus lets RefocusOnDefault in InteractiveComponent move focus even when
            // SelectByDefault is off.
            if (selectByDefault || forceFocus)
            {
                // Turn off editor time calls which would cause error messages.
                if (Application.isPlaying && component.interactable)
                {
                    // The interactable check above applies even when forced, so this method never
                    // moves focus onto a disabled control.
                    EventSystem.current.SetSelectedGameObject(component.gameObject);
                }
            }
        }
    }
}

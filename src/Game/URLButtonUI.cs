/*
 * Base class for buttons that open a web link. Awake hooks the serialized button's submit event to
 * a handler that passes the subclass's URL to Application.OpenURL. OnDestroy removes the hook.
 */
using UnityEngine;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.Events;
using UnityEngine.Events;

namespace Game
{
    public abstract class URLButtonUI : MonoBehaviour
    {
        [SerializeField]
        private InteractiveButtonComponent trailerButton;

        protected GlobalEvents globalEvents;
        public abstract string URL { get; }

        public void InjectDependencies(GlobalEvents globalEvents)
        {
            this.globalEvents = globalEvents;
        }

        protected void Awake()
        {
            // Removing the handler before adding it stops it from being attached twice to the same
            // button.
            trailerButton.UnsubscribeToSubmit(OnButtonClicked);
            trailerButton.SubscribeToSubmit(OnButtonClicked);
        }

        protected void OnDestroy()
        {
            trailerButton.UnsubscribeToSubmit(OnButtonClicked);
        }

        protected virtual void OnButtonClicked()
        {
            Application.OpenURL(URL);
        }
    }
}

/*
 * Opens a popup state machine when its button is clicked, with at most one open at a time. The
 * click loads the popup from the GUID in popupOnClick, pushes it onto FlowLayerService's stack and
 * sets isOpened. The layer's deactivation clears the flag so the button can open it again.
 */
using Fenralor.Utils;
using Fenralor.Utils.Injection;
using UnityEngine.UI;
using Fenralor.Utils.Services;
using Fenralor.Utils.Data;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Animations;
using Fenralor.Utils.NodeRuntime;

namespace Game
{
    public class ButtonLayerActivator : UnityEngine.MonoBehaviour, IInputToggler
    {

        [UnityEngine.SerializeField]
        private Button button;

        [UnityEngine.SerializeField, GUIDResource(typeof(StateMachineData))]
        private string popupOnClick;

        private FlowLayerService flowLayerService;

        private bool isOpened;

        protected void Awake()
        {
            flowLayerService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Services.FlowLayerService>();

            if (button != null)
                button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            // Clicks while the popup is up are ignored until its layer deactivates.
            if (!isOpened)
            {
                isOpened = true;

                // The popup runs on its own channel; whether input behind it is held until it
                // closes is up to its data's BlockInteraction.
                var layer = flowLayerService.Stack.Activator.PushStateMachine(popupOnClick.LoadIfAvailable<StateMachineData>(), usePrivateCommunicationChannel: true);
                
                // A new handler is attached to each layer pushed, one per opened popup.
                layer.OnLayerDeactivated += (sender, id) =>
                {
                    isOpened = false;
                };
            }
        }

        public void EnableInput()
        {
        }

        public void DisableInput()
        {
        }
    }
}

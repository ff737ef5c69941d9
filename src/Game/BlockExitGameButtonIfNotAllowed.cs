using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils.Services;

namespace Game
{
    public class BlockExitGameButtonIfNotAllowed : MonoBehaviour
    {
        [SerializeField] private Button quit;

        private BlockExitButtonService blockExitButtonService;

        void Awake()
        {
            blockExitButtonService = GlobalServiceLocator.Instance.Get<BlockExitButtonService>();
            // Subscribed in Awake and removed in OnDestroy, so the handler lives as long as the
            // object. The current state is applied at once, in case the scope already runs.
            blockExitButtonService.OnStateChanged += OnStateChanged;
            OnStateChanged(blockExitButtonService.CanExitGame);
        }

        void OnDestroy()
        {
            blockExitButtonService.OnStateChanged -= OnStateChanged;
        }

        void OnStateChanged(bool canExit)
        {
            // The unity null check covers an unassigned or destroyed button.
            if (quit)
            {
                quit.interactable = canExit;
            }
        }
    }
}

/*
 * Hides the assigned restore-purchases button on Awake; nothing in this class shows it again.
 */
using Fenralor.Utils.ButtonComponents;
using UnityEngine;

namespace Game
{
    public class RestorePurchasesController : MonoBehaviour
    {
        [SerializeField] InteractiveButtonComponent restorePurchasesButton;

        protected void Awake()
        {
            restorePurchasesButton.gameObject.SetActive(false);
        }
    }
}

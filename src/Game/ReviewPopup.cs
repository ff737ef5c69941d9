/*
 * A popup whose yes action, after the base popup handling, opens the store details page for this
 * application's identifier.
 */
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
    public class ReviewPopup : Popup
    {
        protected override void OnYesButtonClicked()
        {
            base.OnYesButtonClicked();
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}

/*
 * A confirmation popup that plays the popup outro and then dispatches a YesEvent or NoEvent
 * according to the button pressed.
 */
using Fenralor.Utils;
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
	public class QuitSolutionConfirmPopup : PopupBase
	{
		protected override void OnNoButtonClicked()
		{
			localTransitionManagerService.StartOutroAnimations("POPUP", () =>
				{
					communicationChannel.Invoke (new NoEvent ());
				});
		}

		protected override void OnYesButtonClicked()
		{
			localTransitionManagerService.StartOutroAnimations ("POPUP", () =>
				{
					communicationChannel.Invoke (new YesEvent ());
				});
		}
	}
}

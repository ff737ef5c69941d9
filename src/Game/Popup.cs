/*
 * A yes/no popup. No plays the popup outro and then dispatches a NoEvent. Yes plays the popup
 * outro and, unless ignoreHudAnimation is set, the HUD outro as well, before dispatching a
 * YesEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.Events;

namespace Game
{
	public class Popup : PopupBase
	{
		[SerializeField] private bool ignoreHudAnimation;

		protected override void OnNoButtonClicked()
		{
			localTransitionManagerService.StartOutroAnimations("POPUP", () =>
				{
					communicationChannel.Invoke (new NoEvent ());
				});
		}

		protected override void OnYesButtonClicked()
		{
			if (ignoreHudAnimation)
			{
				localTransitionManagerService.StartOutroAnimations("POPUP", () =>
					{
						communicationChannel.Invoke (new YesEvent ());
					});
			}
			else
			{
				localTransitionManagerService.StartOutroAnimations("POPUP", () =>
					{
						// Nested in the callback, so the HUD outro starts only after the popup
						// outro finishes, and the event fires after both.
						localTransitionManagerService.StartOutroAnimations ("HUD", () =>
							{
								communicationChannel.Invoke (new YesEvent ());
							});
					});
			}
			
		}
	}
}

/*
 * A popup offering an unlocked chapter. No plays the popup outro and then dispatches a NoEvent.
 * Yes stores the configured chapter in the chapter selection service and then plays the outro
 * before dispatching a request to open chapter select.
 */
using Fenralor.Utils.Events;
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;

namespace Game
{
	public class NewLocationPopup : PopupBase
	{
		[SerializeField] private MissionChapter unlockedMissionChapter = MissionChapter.Afghanistan;

		protected override void OnNoButtonClicked()
		{
			localTransitionManagerService.StartOutroAnimations("POPUP", () =>
				{
					communicationChannel.Invoke (new NoEvent ());
				});
		}

		protected override void OnYesButtonClicked()
		{
			// Set before the outro, so the chapter is already chosen when the event fires.
			chapterSelectionService.Chapter = unlockedMissionChapter;
			localTransitionManagerService.StartOutroAnimations ("POPUP", () =>
				{
					communicationChannel.Invoke(new GoToChapterSelectEvent());
				});
		}
	}
}

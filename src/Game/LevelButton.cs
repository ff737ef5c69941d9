using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.GameService;

namespace Game
{
	/// <summary>
	/// Represents a single level button in the scene and contains the functionality needed when it is pressed. 
	/// </summary>
	public class LevelButton : MonoBehaviour 
	{
		[SerializeField]
		private Text chapterText;
		[SerializeField]
		private Text identifierText;

		public delegate void LevelSelectionButtonHandler(IMissionData data);
		public event LevelSelectionButtonHandler LevelSelectionButtonPressed = delegate { };

		private IMissionData missionData;
		
		public void Initialize(string chapter, IMissionData missionData)
		{
			this.missionData = missionData;

			chapterText.text = chapter;
			// The chapter and identifier texts come from the caller and the mission data.
			identifierText.text = missionData.MissionIdentifier;
			
			var button = GetComponent<Fenralor.Utils.ButtonComponents.InteractiveButtonComponent>();
			// Each call adds another submit subscription, so calling Initialize twice on one
			// button makes a click fire the event twice.
			button.SubscribeToSubmit(OnClick);
		}

		void OnClick()
		{
			LevelSelectionButtonPressed(missionData);
		}
	}
}

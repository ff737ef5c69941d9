/*
 * Builds the level select grid, one LevelButton per mission in MissionDatabase laid out in rows of
 * a fixed column count. A button press sets that mission as current and raises NextEvent on the
 * injected channel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Events;

namespace Game
{
	public class LevelSelection : MonoBehaviour {

		[SerializeField]
		private Transform buttonRoot;

		[SerializeField]
		private float initialHeightOffset = 200;
		
		[SerializeField]
		private float widthSpacing = 100;
		
		[SerializeField]
		private float heightSpacing = 50;

		[SerializeField]
		private int columns = 4;

		[SerializeField]
		private RectTransform mainRectTransform;

		private List<LevelButton> levelButtons = new List<LevelButton>();

		private MissionDatabase missionDatabase;
		private GameObject buttonPrefab;

		private IEventDispatcher communicationChannel;
		private Fenralor.Utils.GameService.IMissionSelector missionSelector;

		public void InjectDependencies(MissionDatabase missionDatabase, IEventDispatcher communicationChannel, Fenralor.Utils.GameService.IMissionSelector missionSelector)
		{
			this.missionDatabase = missionDatabase;
			this.communicationChannel = communicationChannel;
			this.missionSelector = missionSelector;
		}

		protected void Start()
		{
			// The prefab is loaded from Resources at UI/LevelButton, and its size sets the grid
			// cell size.
			buttonPrefab = Resources.Load("UI/LevelButton") as GameObject;

			var buttonRect = buttonPrefab.GetComponent<RectTransform>();
			var prefabMod = new Vector2 (buttonRect.sizeDelta.x, -buttonRect.sizeDelta.y);
			var dynamicSizeDelta = buttonRect.sizeDelta;

			var missions = missionDatabase.Missions;

			int widthCount = 0;
			int heightCount = 0;
			
			for (int i = 0; i < missions.Count; i++)
			{
				var button = GameObject.Instantiate(buttonPrefab, buttonRoot);
				var buttonTransform = button.GetComponent<RectTransform>();

				// A new row starts every columns buttons, and columns must be above zero or the
				// int modulo throws. With 4 columns, i 4 begins row 1 at column 0.
				if (i > 0 && i % (columns)== 0) 
				{
					heightCount++;
					widthCount = 0;
				}

				// widthCount is read and then incremented. For example, a 100 by 40 prefab with
				// spacings 100 and 50 and offset 200 puts i 5 (row 1, column 1) at x 100 + 200*1 =
				// 300 and y -200 - 40 - 90 = -330.
				float widthPosition = prefabMod.x + ((dynamicSizeDelta.x + widthSpacing) * widthCount++);
				float heightPosition = -initialHeightOffset + prefabMod.y - ((dynamicSizeDelta.y + heightSpacing) * heightCount);
				buttonTransform.anchoredPosition = new Vector2(widthPosition, heightPosition);

				var levelButton = button.GetComponent<LevelButton>();
				levelButton.LevelSelectionButtonPressed += OnLevelSelected;
				levelButtons.Add(levelButton);

				MissionDatabase.MissionData data = missions[i] as MissionDatabase.MissionData;

				levelButton.Initialize(data.Chapter.ToString(), data);
			}
		}

		protected void OnDestroy()
		{
			for (int i = 0; i < levelButtons.Count; i++)
				levelButtons[i].LevelSelectionButtonPressed -= OnLevelSelected;
		}

		void OnLevelSelected(Fenralor.Utils.GameService.IMissionData missionData)
		{
			// The injected selector is used as a MissionSelectionService, which holds
			// SetCurrentMission.
			var selectionService = missionSelector as MissionSelectionService;
			selectionService.SetCurrentMission(missionData);

			communicationChannel.Invoke<NextEvent>(new NextEvent());
		}
	}
}

/*
 * Runs the mission selection screen for one chapter. InjectDependencies sets everything up: it
 * stores the services, makes the chapter valid, fills a fixed set of tile buttons with that
 * chapter's missions and lays out the title, background, dividers and progress count. Start then
 * jumps the scroll view to the chosen tile. Each frame, Update handles the back input and restores
 * focus when nothing is selected. Selecting a tile animates the view to it. Submitting a tile or a
 * divider raises NextEvent or ReloadEvent on the event dispatcher for other screens to act on.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Fenralor.Utils;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Events;
using Fenralor.Utils.GameService;
using Fenralor.Utils.ButtonComponents;

using MissionData = MissionDatabase.MissionData;

namespace Game
{
	public class MissionSelectController : MonoBehaviour
	{
		[SerializeField]
		private InteractiveButtonComponent backButton;
		[SerializeField]
		private GameObject[] missionButtonPrefabs;
		[SerializeField]
		private ScrollRect missionGridScrollRect;
		[SerializeField]
		private HorizontalLayoutGroup missionGridLayoutGroup;
		[SerializeField]
		private RectTransform missionGrid;
		[SerializeField]
		private Text title;
		[SerializeField]
		private ChapterData[] chapterData;
		[SerializeField]
		private Text dataCollectedText;
		[SerializeField]
		private RectTransform canvasRect;
		[Header("Chapter")]
		[SerializeField]
		private GameObject chapterLocked;
		[SerializeField]
		private Text textPercentageCompleted;
		[SerializeField]
		private Text geoLocationText;

		[Header("Dividers")]
		[SerializeField]
		private GameObject leftDivider;
		[SerializeField]
		private InteractiveButtonComponent leftDividerButton;
		[SerializeField]
		private GameObject rightDivider;
		[SerializeField]
		private InteractiveButtonComponent rightDividerButton;

		ChapterSelectionService chapterSelect;
		IEventDispatcher communicationChannel;
		IMissionSelector missionSelector;
		MissionObjectiveService missionObjectiveService;
		MissionUnlockedService missionUnlockedService;
		ObjectiveDescriptionTable objectiveDescriptions;
		CharacterDescriptionTable characterTable;
		ControllerInputMappingService controllerMappingService;
		ControllerInputMappingService.ControllerMapping currentMapping;

		int count;
		float contentMargin;
		/// <summary>
		/// targetRect is the tile the view jumps to on Start; buttonToSelect is the button that
		/// gets focus back whenever nothing is selected.
		/// </summary>
		RectTransform targetRect;
		InteractiveButtonComponent buttonToSelect;
		/// <summary>
		/// activeButtons holds the buttons filled in the last build, so their select handlers can
		/// be removed on disable.
		/// </summary>
		List<InteractiveButtonComponent> activeButtons;

		/// <summary>
		/// The scroll is reset before the build, and the chapter is made valid before it is read,
		/// because every later step uses chapterSelect.Chapter.
		/// </summary>
		public void InjectDependencies( MissionDatabase missionDatabase,
										MissionObjectiveService missionObjectiveService, 
										IMissionSelector missionSelector, 
										ChapterSelectionService chapterSelect, 
										MissionUnlockedService missionUnlockedService, 
										IEventDispatcher communicationChannel,
										ObjectiveDescriptionTable objectiveDescriptions,
										CharacterDescriptionTable characterTable,
										ControllerInputMappingService controllerMappingService )
		{
			this.chapterSelect = chapterSelect;
			this.communicationChannel = communicationChannel;
			this.missionSelector = missionSelector;
			this.missionObjectiveService = missionObjectiveService;
			this.missionUnlockedService = missionUnlockedService;
			this.objectiveDescriptions = objectiveDescriptions;
			this.characterTable = characterTable;
			this.controllerMappingService = controllerMappingService;

			activeButtons = new List<InteractiveButtonComponent>();

			missionGridScrollRect.horizontalNormalizedPosition = 0;

			chapterSelect.EnforceValidChapter();

			List<MissionData> missionForChapter = missionDatabase.GetMissions(chapterSelect.Chapter);
			BuildButtonForMissions(missionForChapter);
			SetChapterData(chapterSelect.Chapter);
			SetDividers(chapterSelect.Chapter);
			TranslateTitle(chapterSelect.Chapter);
			SetDataCollectedText(chapterSelect.Chapter);

			// buttonToSelect was picked during the button build, so focus starts on that tile.
			if (buttonToSelect != null)
			{
				buttonToSelect.RefocusOnDefault();
			}
		}

		public void OnModifyLocalization()
		{

			// A localization change may arrive before InjectDependencies has stored the chapter
			// service, and then there is nothing to translate.
			if (chapterSelect == null)
			{
				return;
			}

			TranslateTitle(chapterSelect.Chapter);
		}

		protected void Start()
		{
			// Jumps without animation to the tile chosen during the build; if none was set,
			// ScrollToTile does nothing.
			ScrollToTile( targetRect, true );
		}

		protected void Update()
		{
			// The mapping is read every frame, so the back button follows whichever controller
			// mapping is current.
			currentMapping = controllerMappingService.GetCurrentMapping();

			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown(currentMapping.Button1))
			{
				OnBack();
			}

			if (EventSystem.current.currentSelectedGameObject == null)
			{
				if (buttonToSelect != null)
				{
					//It occures that the list box will select an item without executing our callback
					//So we look to see if there is an unselected selected object and enforce focus on the current mission select tile

					//Focus on the current select mission
					buttonToSelect.RefocusOnDefault();
				}
			}
		}

		void OnTileSelected(BaseEventData eventData)
		{
			// The scroll target is the parent rect of the selected button. Reselecting the current
			// button does nothing, so the view is not scrolled again.
			RectTransform tilePanel = eventData.selectedObject.transform.parent.GetComponent<RectTransform>();
			InteractiveButtonComponent buttonComponent = eventData.selectedObject.GetComponent<InteractiveButtonComponent>();

			if (tilePanel != null && buttonComponent != null && buttonComponent != buttonToSelect)
			{
				ScrollToTile(tilePanel);
				//Focus on the current select mission
				buttonToSelect = buttonComponent;
			}
		}

		void TranslateTitle(MissionChapter chapter)
		{
			CharacterDescription characterDescription = characterTable.GetCharacterDescription(chapter);
			title.text = I2.Loc.ScriptLocalization.Get(characterDescription.ChapterKey);
			geoLocationText.text = characterDescription.GeoLocation;
		}

		void SetDataCollectedText(MissionChapter chapter)
		{
			MissionUnlockedService.Data data = missionUnlockedService.GetObjectiveProgression(chapter);
			dataCollectedText.text = data.completedObjectives.ToString() + "/" + data.totalObjectives.ToString();
		}

		void SetDividers(MissionChapter chapter)
		{
			// Both dividers start hidden and each chapter shows its own: Dubai has only a right
			// divider, ISS only a left, and Afghanistan and Orlando both. The right divider is
			// interactive only once the current chapter's last mission is completed.
			leftDivider.SetActive(false);
			rightDivider.SetActive(false);
			switch (chapter)
			{
				case MissionChapter.Dubai:					
					rightDivider.SetActive(true);
					rightDividerButton.SetInteractive(IsLastMissionCompleted(MissionChapter.Dubai));
					rightDividerButton.SubscribeToSubmit(()=> { OnDividerRightClicked(); });
					break;
				case MissionChapter.Afghanistan:
					leftDivider.SetActive(true);
					rightDivider.SetActive(true);
					leftDividerButton.SubscribeToSubmit(() => { OnDividerLeftClicked(); });
					rightDividerButton.SetInteractive(IsLastMissionCompleted(MissionChapter.Afghanistan));
					rightDividerButton.SubscribeToSubmit(() => { OnDividerRightClicked(); });
					break;
				case MissionChapter.Orlando:
					leftDivider.SetActive(true);
					rightDivider.SetActive(true);
					leftDividerButton.SubscribeToSubmit(() => { OnDividerLeftClicked(); });
					rightDividerButton.SetInteractive(IsLastMissionCompleted(MissionChapter.Orlando));
					rightDividerButton.SubscribeToSubmit(() => { OnDividerRightClicked(); });
					break;
				case MissionChapter.ISS:
					leftDivider.SetActive(true);
					leftDividerButton.SubscribeToSubmit(() => { OnDividerLeftClicked(); });
					break;
			}
		}

		/// <summary>
		/// Chapter order is Dubai, Afghanistan, Orlando, ISS. Left steps back one chapter and does
		/// nothing in Dubai.
		/// </summary>
		void OnDividerLeftClicked()
		{
			switch(chapterSelect.Chapter)
			{
				case MissionChapter.Afghanistan:
					SwitchChapter(MissionChapter.Dubai);
					break;
				case MissionChapter.Orlando:
					SwitchChapter(MissionChapter.Afghanistan);
					break;
				case MissionChapter.ISS:
					SwitchChapter(MissionChapter.Orlando);
					break;
			}
		}

		/// <summary>
		/// Right steps forward one chapter and does nothing in ISS.
		/// </summary>
		void OnDividerRightClicked()
		{
			switch (chapterSelect.Chapter)
			{
				case MissionChapter.Dubai:
					SwitchChapter(MissionChapter.Afghanistan);
					break;
				case MissionChapter.Afghanistan:
					SwitchChapter(MissionChapter.Orlando);
					break;
				case MissionChapter.Orlando:
					SwitchChapter(MissionChapter.ISS);
					break;
			}
		}

		/// <summary>
		/// Centres a tile in the viewport. Take an active left divider 200 wide, spacing 20, a tile
		/// at local x 600 and a viewport 800 wide: the offset is 200 + 20 + 600 − 400 = 420, so the
		/// content moves to x −420. The normalized position is then clamped to 0..1 so the content
		/// stays within its scroll range.
		/// </summary>
		void ScrollToTile(RectTransform rectTransform, bool instant = false)
		{
			if ( rectTransform != null)
			{
				float scrollToPosition = 0;

				//Add the horizontal offset of the divider
				if (leftDivider.activeSelf)
				{
					scrollToPosition += leftDivider.GetComponent<RectTransform>().rect.width;
					scrollToPosition += missionGridLayoutGroup.spacing;
				}

				//Getting the horizontal offset for the center of the rect view
				float centerHorizontally = missionGridScrollRect.viewport.rect.width / 2.0f;

				scrollToPosition += rectTransform.localPosition.x - centerHorizontally;

				//Apply the calculation using the local position of the rect transform
				Vector2 contentPosition = new Vector2( -scrollToPosition, missionGridScrollRect.content.anchoredPosition.y );

				if (instant)
				{
					missionGridScrollRect.content.anchoredPosition = contentPosition;
				}
				else
				{
					StopCoroutine(PositionScrollRect(missionGridScrollRect.content.anchoredPosition, contentPosition));
					StartCoroutine(PositionScrollRect(missionGridScrollRect.content.anchoredPosition, contentPosition));
				}
				missionGridScrollRect.horizontalNormalizedPosition = Mathf.Clamp01(missionGridScrollRect.horizontalNormalizedPosition);
			}
		}

		/// <summary>
		/// Eases the content over a quarter second, lerping by the timer's progress each frame. It
		/// then sets the target exactly, so the move ends on it whatever progress the last frame
		/// reached.
		/// </summary>
		IEnumerator PositionScrollRect(Vector2 fromPosition, Vector2 targetPosition)
		{
			Timer t = new Timer(.25f);
			while (t)
			{
				missionGridScrollRect.content.anchoredPosition = Vector2.Lerp(fromPosition, targetPosition, t.progress);
				missionGridScrollRect.horizontalNormalizedPosition = Mathf.Clamp01(missionGridScrollRect.horizontalNormalizedPosition);
				yield return null;
			}

			missionGridScrollRect.content.anchoredPosition = targetPosition;
			missionGridScrollRect.horizontalNormalizedPosition = Mathf.Clamp01(missionGridScrollRect.horizontalNormalizedPosition);
		}

		void SwitchChapter(MissionChapter chapter)
		{
			// The chapter is stored before ReloadEvent is raised, so anything reacting to the
			// reload reads the new chapter.
			chapterSelect.Chapter = chapter;
			communicationChannel.Invoke<ReloadEvent>(new ReloadEvent());
		}

		void SetChapterData(MissionChapter chapter)
		{
			// Only the background whose chapterID matches is shown; all others are hidden, and
			// with no match every background is hidden.
			TranslateTitle(chapterSelect.Chapter);

			for(int i = 0; i < chapterData.Length; ++i)
			{
				if (chapterData[i].chapterID == chapter)
				{
					chapterData[i].BackgroundImage.SetActive(true);
				}
				else
				{
					chapterData[i].BackgroundImage.SetActive(false);
				}
			}
		}

		void OnEnable()
		{
			//Bind the back button for escape and B button press
			backButton.SubscribeToSubmit(OnBack);
		}

		void OnDisable()
		{
			backButton.UnsubscribeToSubmit(OnBack);

			for(int i = 0; i < activeButtons.Count; ++i)
			{
				activeButtons[i].OnSelectEvent -= OnTileSelected;
			}
		}

		void OnBack()
		{
			communicationChannel.Invoke<BackEvent>(new BackEvent());
		}

		void OnLevelSelected(IMissionData missionData)
		{
			// The selector is used as a MissionSelectionService, and the mission is stored on it
			// before NextEvent is raised.
			MissionSelectionService missionService = missionSelector as MissionSelectionService;
			missionService.SetCurrentMission(missionData);
			communicationChannel.Invoke<NextEvent>(new NextEvent());
		}

		void BuildButtonForMissions(List<MissionData> missionForChapter)
		{
			// Fills the button slots in order, one per mission, and hides slots beyond the mission
			// count. Numbers start at 1, so the third mission is named with 3.
			bool foundUnplayedLevel = false;

			// Width is reset to zero so that it grows below to fit only this chapter's tiles.
			missionGrid.sizeDelta = new Vector2( 0, missionGrid.sizeDelta.y );

			activeButtons.Clear();
			for (int i = 0; i < missionButtonPrefabs.Count(); ++i)
			{
				GameObject button = missionButtonPrefabs[i];
				if (i >= missionForChapter.Count)
				{
					button.SetActive(false);
					continue;
				}
				else
				{
					MissionData mission = missionForChapter[i];
					InteractiveButtonComponent interactiveButton = button.GetComponentInChildren<InteractiveButtonComponent>();
					MissionSelectTile tile = button.GetComponentInChildren<MissionSelectTile>();
					tile.SetName(i + 1, mission.MissionName);
					SetMissionObjectives(tile, mission);
					// Until the last unlocked mission is found, each tile becomes the scroll
					// target and is highlighted only if it is that mission. targetRect therefore
					// ends on the last unlocked mission, or on the last filled tile when none
					// matches. Later tiles are unhighlighted.
					if (!foundUnplayedLevel)
					{
						foundUnplayedLevel = missionUnlockedService.IsLastUnlockedMission(mission);
						targetRect = button.GetComponent<RectTransform>();
						tile.Highlight = foundUnplayedLevel;
						if (foundUnplayedLevel)
						{
							buttonToSelect = interactiveButton;
						}
					}
					else
					{
						tile.Highlight = false;
					}

					bool canBePlayed = CanMissionBePlayed(mission);
					tile.SetLocked(!canBePlayed);
					// A playable tile gets a submit that selects its mission; a locked one has all
					// its submits cleared, so none from an earlier build remains.
					if (canBePlayed)
					{ 
						interactiveButton.SubscribeToSubmit(() => { OnLevelSelected(mission); });
					}
					else
					{
						interactiveButton.ClearAllSubmits();
					}

					activeButtons.Add(interactiveButton);

					// Removing before adding keeps a single OnTileSelected subscription when the
					// same slot is filled again.
					interactiveButton.OnSelectEvent -= OnTileSelected;
					interactiveButton.OnSelectEvent += OnTileSelected;
					count = ( count + 1 ) % missionButtonPrefabs.Length;

					//Resize the chapter grid scroll view to fit everything in nicely
					//For the first time a mission has an xMax that is larger than the
					//chapter rect transform do a resize and set the micport
					RectTransform missionRectTransform = button.transform as RectTransform;
					// The grid widens to the right edge of the farthest tile so far. A tile at
					// local x 900 with rect.xMax 150 needs a width of 1050.
					Vector2 size = new Vector2(missionRectTransform.localPosition.x + missionRectTransform.rect.xMax, missionGrid.sizeDelta.y );
					if (missionGrid.sizeDelta.x < size.x)
					{
						missionGrid.sizeDelta = size;
					}
				}
			}

			// When no mission was the last unlocked one, focus falls back to the last filled
			// button with its highlight off, and the scroll target becomes that button's parent.
			if (buttonToSelect == null)
			{
				buttonToSelect = activeButtons[activeButtons.Count() - 1];
				MissionSelectTile tile = buttonToSelect.GetComponent<MissionSelectTile>();
				tile.SetHighlight(false);
				targetRect = buttonToSelect.transform.parent.GetComponent<RectTransform>();
			}
		}

		void SetMissionObjectives(MissionSelectTile tile, MissionData mission)
		{
			// Adds one icon per current objective of the mission, with its completed flag, drawn
			// for the selected chapter.
			var objectiveCollection = missionObjectiveService.GetCollection(mission.MissionIdentifier);
			var objectiveList = objectiveCollection.CurrentObjectives;

			foreach (Objective objective in objectiveList)
			{
				var prefab = objectiveDescriptions.GetIconPrefab(objective);
				tile.AddObjective(prefab, objective.Completed, chapterSelect.Chapter);
			}
		}

		bool CanMissionBePlayed(MissionData mission)
		{
			// A mission is playable when the previous mission is unlocked or when it is the first
			// mission of an unlocked chapter.
			return missionUnlockedService.IsPreviousMissionUnlocked(mission) 
				|| missionUnlockedService.IsFirstMissionOfUnlockedChapter(mission);
		}

		bool IsLastMissionCompleted(MissionChapter chapter)
		{
			return missionUnlockedService.IsLastMissionCompletedForChapter( chapter );
		}

		/// <summary>
		/// Pairs a chapter with the background object shown for it, set in the inspector.
		/// </summary>
		[Serializable]
		public class ChapterData
		{
			public MissionChapter chapterID;
			public GameObject BackgroundImage;
			public ChapterData()
			{ }
		}
	}
}

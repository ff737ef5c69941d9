/*
 * Fills a loading screen for the selected mission and signals when its transition settles.
 * InjectDependencies stores the services. The mission is then looked up from the selected mission
 * identifier, and its chapter picks a character description. Together these drive the area name,
 * the character texts, one chapter sprite and the objective list. Each frame the bar's horizontal
 * scale follows the loader's progress, and when the transition state handler enters the "UIIdleIn"
 * state a NextEvent is sent on the event channel.
 */
namespace Game
{
	using Fenralor.Utils;
	using Fenralor.Utils.Actors;
	using Fenralor.Utils.Events;
	using Fenralor.Utils.Injection;
	using Fenralor.Utils.Objectives;
	using Fenralor.Utils.GameService;
	using UnityEngine;
	using UnityEngine.UI;

	public class LoadingGameScreenController : MonoBehaviour
	{
		[Header("Default")]
		[SerializeField]
		private Text areaNameText;
		[SerializeField]
		private Transform loadingBarFill;

		[SerializeField]
		private BiomechanicStateHandler transitionStateHandler;

		[Header("Character")]
		[SerializeField]
		private Text characterNameText;
		[SerializeField]
		private Text functionText;
		[SerializeField]
		private Text locationText;
		[SerializeField]
		private Text missionText;

		[Header("Character Sprites")]
		[SerializeField]
		private GameObject dubaiSprite;
		[SerializeField]
		private GameObject afgahnistanSprite;
		[SerializeField]
		private GameObject orlandoSprite;
		[SerializeField]
		private GameObject ISSSprite;

		[Header("Objectives")]
		[SerializeField]
		private RectTransform objectiveRoot;
		
		/// <summary>
		/// Set only by InjectDependencies; this and the other injected fields are null until then.
		/// </summary>
		private IEventDispatcher communicationChannel;
		private MissionSelectionService missionSelectionService;
		private CharacterDescriptionTable characterDescriptionTable;
		private MissionDatabase missionDatabase;
		private IMissionLoader missionLoader;
		/// <summary>
		/// Resolved afresh on every read by looking up the selected mission's identifier in the
		/// database, so it needs both services injected.
		/// </summary>
		private MissionDatabase.MissionData currentMission
		{
			get { return missionDatabase.GetMission(missionSelectionService.CurrentMission.MissionIdentifier); }
		}
		/// <summary>
		/// Keyed by the current mission's chapter, so it follows whichever mission is selected at
		/// the time of reading.
		/// </summary>
		private CharacterDescription characterDescription
		{
			get { return characterDescriptionTable.GetCharacterDescription(currentMission.Chapter); }
		}

		protected void Awake()
		{
			// Removing before adding leaves exactly one subscription even if this handler was
			// already attached.
			transitionStateHandler.BiomechanicStateEnteredEvent -= OnTransitionBiomechanicStateEnteredEvent;
			transitionStateHandler.BiomechanicStateEnteredEvent += OnTransitionBiomechanicStateEnteredEvent;
		}

		protected void Update()
		{
			// Until injection sets the loader the bar is left alone; afterwards progress is used
			// directly as the x scale, so a progress of 0.5 shows the bar half filled.
			if (missionLoader != null)
			{
				loadingBarFill.localScale = new Vector3(missionLoader.Progress, 1f, 1f);
			}
		}

		protected void OnDestroy()
		{
			transitionStateHandler.BiomechanicStateEnteredEvent -= OnTransitionBiomechanicStateEnteredEvent;
		}

		public void InjectDependencies(IEventDispatcher communicationChannel, 
										MissionSelectionService missionSelectionService, 
										CharacterDescriptionTable characterDescriptionTable, 
										MissionDatabase missionDatabase, MissionObjectiveService missionObjectiveService,
										ObjectiveDescriptionTable objectiveDescriptionTable, IMissionLoader missionLoader)
		{
			// The fields must be assigned before the calls below, since currentMission and
			// characterDescription read them.
			this.communicationChannel = communicationChannel;
			this.missionSelectionService = missionSelectionService;
			this.characterDescriptionTable = characterDescriptionTable;
			this.missionDatabase = missionDatabase;
			this.missionLoader = missionLoader;

			UIInformationHelper.SetAreaName(missionDatabase, currentMission, areaNameText);
			// Starts the bar empty before the first Update copies in loader progress.
			loadingBarFill.localScale = new Vector3(0, 1, 1);

			SetCharacterInfo();
			SetCharacterSprite();

			// The objective service and table are used only here and are not kept.
			UIInformationHelper.SetObjectives(missionObjectiveService, objectiveDescriptionTable, objectiveRoot);
		}

		private void OnTransitionBiomechanicStateEnteredEvent(string state)
		{
			// Only this state name triggers the event; every other state is ignored.
			if (state == "UIIdleIn")
			{
				communicationChannel.Invoke(new NextEvent());
			}
		}

		private void SetCharacterInfo()
		{
			// The display name is the translated first name and surname joined by a single space.
			characterNameText.text = I2.Loc.LocalizationManager.GetTermTranslation(characterDescription.FirstNameKey) + " " +
				I2.Loc.LocalizationManager.GetTermTranslation( characterDescription.SurnameKey );
			// These three texts are given a term on their Localize component rather than a
			// translated string, so that component supplies the translation.
			functionText.GetComponent<I2.Loc.Localize>().SetTerm( characterDescription.FunctionKey );
			locationText.GetComponent<I2.Loc.Localize>().SetTerm( characterDescription.LocationKey );
			missionText.GetComponent<I2.Loc.Localize>().SetTerm( characterDescription.ObjectiveKey );
		}

		private void SetCharacterSprite()
		{
			// At most one sprite stays active; a chapter matching none of the four hides them all.
			dubaiSprite.SetActive( characterDescription.Chapter == MissionChapter.Dubai );
			afgahnistanSprite.SetActive( characterDescription.Chapter == MissionChapter.Afghanistan );
			orlandoSprite.SetActive( characterDescription.Chapter == MissionChapter.Orlando );
			ISSSprite.SetActive( characterDescription.Chapter == MissionChapter.ISS );
		}
	}
}

/*
 * Fills a chapter detail panel and its three buttons for whichever chapter ChapterSelectionService
 * holds. InjectDependencies stores the services, draws the panel once for the current chapter and
 * subscribes to chapter changes; OnEnable and OnDisable add and remove the button handlers and the
 * chapter subscription. Each change runs OnChapterSelected, which rewrites the character texts,
 * status, camera info and video, then decides whether the select and continue buttons are shown.
 * Back clears the selection to MissionChapter.None, select raises NextEvent, and continue sets the
 * current mission and raises StartGameEvent. After a NextEvent comes back, back is ignored.
 */
using Fenralor.Utils;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.Events;
using Fenralor.Utils.Store;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ChapterSelectController : MonoBehaviour
    {
        /// <summary>
        /// Per-chapter camera number and time shown in the panel; SetChapterData only draws a
        /// chapter that has an entry in chapterData.
        /// </summary>
        [System.Serializable]
        public class ChapterData
        {
            public MissionChapter chapterID;
            public string CameraNumber;
            public string CameraTime;
        }

        [SerializeField] private InteractiveButtonComponent backButton;
        /// <summary>
        /// Lets scene data saved under the name toMissionSelectButton load into this field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("toMissionSelectButton")]
        [SerializeField] private InteractiveButtonComponent selectButton;
        [SerializeField] private InteractiveButtonComponent continueButton;

        [SerializeField] private I2.Loc.Localize characterName;
        [SerializeField] private Text characterStatus;
        [SerializeField] private I2.Loc.Localize characterFunction;
        [SerializeField] private I2.Loc.Localize characterLocation;
        [SerializeField] private I2.Loc.Localize characterObjective;
        [SerializeField] private I2.Loc.LocalizationParamsManager characterCamNumber;
        [SerializeField] private Text cameraText;
        [SerializeField] private Text cameraTime;
        [SerializeField] private Text totalResourcesCollected;
        [SerializeField] private Text geoLocation;

        [SerializeField] private ChapterData[] chapterData;

        /// <summary>
        /// Each file name is paired with one root object and one chapter in SetChapterData; the
        /// file is looked up relative to the StreamingAssets folder.
        /// </summary>
        [SerializeField] private string dubaiVideoFileName = "Denise_Office.mp4";
        [SerializeField] private string afghanistanVideoFileName = "Laurence_Car.mp4";
        [SerializeField] private string orlandoVideoFileName = "George_Street.mp4";
        [SerializeField] private string iSSVideoFileName = "ISS_Space.mp4";

        [SerializeField] private GameObject dubaiVideoRoot;
        [SerializeField] private GameObject afghanistanVideoRoot;
        [SerializeField] private GameObject orlandoVideoRoot;
        [SerializeField] private GameObject iSSVideoRoot;

        [SerializeField] private RectTransform informationList;

        [SerializeField] private RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer;

        [Header("Focus Element")]
        [SerializeField] private Animator focusElementAnimator;

        private int showHash = Animator.StringToHash("show");
        private ChapterSelectionService chapterSelect;
        private CharacterDescriptionTable characterTable;
        private IEventDispatcher communicationChannel;
        private SimpleInventoryService simpleInventoryService;
        private MissionUnlockedService missionUnlockService;
        private MissionSelectionService missionSelectionService;
        private ControllerInputMappingService.ControllerMapping currentMapping;
        /// <summary>
        /// Set when a NextEvent reaches this controller and never cleared here; from then on OnBack
        /// does nothing.
        /// </summary>
        private bool isGoingNext;
        private ControllerInputMappingService controllerMappingService;

        public void InjectDependencies(
            ChapterSelectionService chapterSelect,
            IEventDispatcher communicationChannel,
            CharacterDescriptionTable characterTable,
            SimpleInventoryService simpleInventoryService,
            MissionUnlockedService missionUnlockService,
            MissionSelectionService missionSelectionService,
            ControllerInputMappingService controllerMappingService)
        {
            this.chapterSelect = chapterSelect;
            this.communicationChannel = communicationChannel;
            this.communicationChannel.Subscribe<NextEvent>(OnNextEvent);
            this.characterTable = characterTable;
            this.simpleInventoryService = simpleInventoryService;
            this.missionUnlockService = missionUnlockService;
            this.missionSelectionService = missionSelectionService;
            this.controllerMappingService = controllerMappingService;

            SetInventoryData();
            SetChapterData(chapterSelect.Chapter);
            SetSelectButton(chapterSelect.Chapter);
            SetContinueButton();

            // If OnEnable ran before injection, chapterSelect was still null there, so the first
            // subscription is added here; OnEnable's remove-then-add keeps later enables from
            // attaching it twice.
            chapterSelect.OnChapterSelected += OnChapterSelected;
        }

        private void OnNextEvent(NextEvent nextEvent)
        {
            isGoingNext = true;
        }

        void SetChapterData(MissionChapter chapter)
        {
            // Linear search for the chapter's entry; with no match, nothing in the panel changes,
            // not even the video.
            for (int j = 0; j < chapterData.Length; j++)
            {
                if (chapterData[j].chapterID == chapter)
                {
                    var data = characterTable.GetCharacterDescription(chapter);

                    characterName.GetComponent<I2.Loc.Localize>().SetTerm(data.FirstNameKey);
                    characterFunction.GetComponent<I2.Loc.Localize>().SetTerm(data.FunctionKey);
                    characterLocation.GetComponent<I2.Loc.Localize>().SetTerm(data.LocationKey);
                    characterObjective.GetComponent<I2.Loc.Localize>().SetTerm(data.ObjectiveKey);

                    string statusKey = I2.Loc.ScriptLocalization.status;
                    string unknownStatus = I2.Loc.ScriptLocalization.status_unknown;
                    string safeStatus = I2.Loc.ScriptLocalization.status_safe;

                    // Status reads safe only once the chapter's last mission is completed and
                    // reads unknown otherwise; each case sets its own text colour from its hex
                    // string.
                    if (missionUnlockService.IsLastMissionCompletedForChapter(chapter))
                    {
                        characterStatus.color = "FFFFFFFF".HexToColor();
                        characterStatus.text = statusKey + ": " + safeStatus;
                    }
                    else
                    {
                        characterStatus.color = "EF3B3FFF".HexToColor();
                        characterStatus.text = statusKey + ": " + unknownStatus;
                    }
                    characterCamNumber.SetParameterValue("CAM NUMBER", chapterData[j].CameraNumber, true);

                    string cameraTimeKey = I2.Loc.ScriptLocalization.gmt_timezone;
                    // For example, CameraTime "14:02" with TimeZone "+4" gives "14:02 (" followed
                    // by the localized GMT label, then "+4)".
                    cameraTime.text = chapterData[j].CameraTime + " (" + cameraTimeKey + data.TimeZone + ")";
                    geoLocation.text = data.GeoLocation;

                    // Stopping first keeps the previous chapter's clip from playing on when the
                    // new chapter matches none of the four videos.
                    mediaPlayer.Stop();

                    // All four roots are switched; at most one matches the chapter, so only that
                    // root stays active and only its file is opened.
                    SetVideo(dubaiVideoRoot, chapter == MissionChapter.Dubai, dubaiVideoFileName);
                    SetVideo(afghanistanVideoRoot, chapter == MissionChapter.Afghanistan, afghanistanVideoFileName);
                    SetVideo(orlandoVideoRoot, chapter == MissionChapter.Orlando, orlandoVideoFileName);
                    SetVideo(iSSVideoRoot, chapter == MissionChapter.ISS, iSSVideoFileName);

                    return;
                }
            }
        }

        private void SetVideo(GameObject videoRoot, bool play, string fileName)
        {
            videoRoot.SetActive(play);
            if (play)
            {
                mediaPlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder, fileName, true);
            }
        }

        private void SetContinueButton()
        {
            // Continue is shown only when the selected chapter's last unlocked mission exists and
            // is not the chapter's first mission, and the selected chapter is also the last
            // unlocked chapter.
            continueButton.gameObject.SetActive(missionUnlockService.IsFirstMission(missionUnlockService.GetLastUnlockedMissionForChapter(chapterSelect.Chapter)) == false && missionUnlockService.GetLastUnlockedMissionForChapter(chapterSelect.Chapter) != null && missionUnlockService.GetLastUnlockedChapter() == chapterSelect.Chapter);
        }

        private void SetSelectButton(MissionChapter chapter)
        {
            // MissionChapter.None always shows the select button; any other chapter shows it only
            // when unlocked.
            switch (chapter)
            {
                case MissionChapter.None:
                    selectButton.gameObject.SetActive(true);
                    break;
                default:
                    selectButton.gameObject.SetActive(missionUnlockService.IsChapterUnlocked(chapter));
                    break;
            }
        }

        private void SetInventoryData()
        {
            // Shows the quantity of the "research_point" commodity, looked up with an empty tag
            // array. It is read only at injection, so later changes do not refresh it.
            totalResourcesCollected.text = string.Format("{0}", simpleInventoryService.GetCommodityQuantity(new CommodityType("research_point", new Tag[0])).Quantity);
        }

        private void Update()
        {
            // Blinks the camera label with a 0.5 second period. At Time.time 1.3 the remainder 0.3
            // is above 0.25, so the label shows; at 1.1 the remainder 0.1 hides it.
            cameraText.enabled = Time.time % .5f > .25f;
           
            UpdateFocusElement();
            
            OnBackButtonUpdate();
        }

        private void OnBackButtonUpdate()
        {
            // The mapping is fetched each frame so a controller change applies at once; either
            // Escape or the mapping's Button1 counts as back.
            currentMapping = controllerMappingService.GetCurrentMapping();

            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown(currentMapping.Button1))
            {
                OnBack();
            }
        }

        void OnEnable()
        {
            backButton.SubscribeToSubmit(OnBack);
            selectButton.SubscribeToSubmit(OnSelectButtonClicked);
            continueButton.SubscribeToSubmit(OnContinue);

            // chapterSelect is still null if this runs before InjectDependencies; removing before
            // adding keeps the handler attached only once across repeated enables.
            if (chapterSelect != null)
            {
                chapterSelect.OnChapterSelected -= OnChapterSelected;
                chapterSelect.OnChapterSelected += OnChapterSelected;
            }
        }

        /// <summary>
        /// The chapter event is subscribed in InjectDependencies and OnEnable, and removed here.
        /// </summary>
        void OnDisable()
        {
            backButton.UnsubscribeToSubmit(OnBack);
            selectButton.UnsubscribeToSubmit(OnSelectButtonClicked);
            continueButton.UnsubscribeToSubmit(OnContinue);

            chapterSelect.OnChapterSelected -= OnChapterSelected;
        }

        private void UpdateFocusElement()
        {
            // Shows the focus element while the static EarthController.LocationReached is true.
            focusElementAnimator.SetBool(showHash, EarthController.LocationReached);
        }

        void OnChapterSelected(MissionChapter chapter)
        {
            SetChapterData(chapter);
            // Reads the service's Chapter rather than the argument; SetContinueButton reads it
            // too.
            SetSelectButton(chapterSelect.Chapter);
            SetContinueButton();
        }

        private void OnContinue()
        {
            // The current mission is set before StartGameEvent is raised, so handlers of that
            // event can read it.
            missionSelectionService.SetCurrentMission(missionUnlockService.GetLastUnlockedMissionForChapter(chapterSelect.Chapter));
            communicationChannel.Invoke(new StartGameEvent());
        }

        private void OnSelectButtonClicked()
        {
            // When this event reaches OnNextEvent, isGoingNext is set and back stops working.
            communicationChannel.Invoke(new NextEvent());
        }

        void OnBack()
        {
            if (isGoingNext)
            {
                return;
            }

            // Leaves no chapter selected; SetSelectButton treats None as always selectable.
            chapterSelect.Chapter = MissionChapter.None;
        }
    }
}

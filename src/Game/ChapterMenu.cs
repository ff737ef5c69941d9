/*
 * Drives a row of chapter buttons. Each entry in buttons pairs a chapter with its UI pieces, and
 * SetActiveSelection restyles every entry using the unlock state from MissionUnlockedService and
 * the chapter held by ChapterSelectionService. OnEnable must run before InjectDependencies,
 * because injection reads chapterSelect.Chapter to draw the first state and wires each button's
 * submit to OnButtonClicked. A click either changes the selected chapter, which returns through
 * OnChapterSelected to restyle and refocus, or raises NextEvent when the clicked chapter is
 * already selected and unlocked. Once any NextEvent arrives, isGoingNext blocks further clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    using Fenralor.Utils;
    using Fenralor.Utils.ButtonComponents;
    using Fenralor.Utils.Events;
    using Fenralor.Utils.Injection;
    using Fenralor.Utils.Services;

    public class ChapterMenu : MonoBehaviour, IInputToggler
    {
        /// <summary>
        /// Inspector-filled bundle of one chapter's button, visuals and animator. lockElement may
        /// be left empty, but the other fields have to be assigned, since SetActiveSelection and
        /// SetLastUnlockedChapter use them directly.
        /// </summary>
        [System.Serializable]
        public class ChapterButton
        {
            public InteractiveButtonComponent button;
            public ChapterButtonComponent chapterButton;
            public MissionChapter chapter;
            public GameObject lockElement;
            public Text dataCollected;
            public GameObject lockedState;
            public GameObject unlockedState;
            public GameObject currentChapterElement;
            public GameObject unlockPrevious;
            public Animator animator;
        }

        [SerializeField] private RectTransform location = null;

        [SerializeField] private List<ChapterButton> buttons = null;
        [SerializeField] private CanvasGroup[] disableInteractionGroups = null;

        private ChapterSelectionService chapterSelect;
        private MissionUnlockedService missionUnlockedService;
        private ChapterButton buttonToFocusOn;
        /// <summary>
        /// Hash of the animator bool "open", computed once so each SetBool call skips a string
        /// lookup.
        /// </summary>
        private readonly int OPEN_HASH = Animator.StringToHash("open");
        private Fenralor.Utils.Events.IEventDispatcher communicationChannel;
        /// <summary>
        /// Set by the first NextEvent and never cleared here, so the menu stays in its leaving
        /// state from then on.
        /// </summary>
        private bool isGoingNext;

        protected void OnEnable()
        {
            // The service comes from the global locator, not from injection; InjectDependencies
            // reads it later, so the object has to be enabled first.
            chapterSelect = GlobalServiceLocator.Instance.Get<ChapterSelectionService>();
            chapterSelect.OnChapterSelected += OnChapterSelected;
        }

        protected void OnDisable()
        {
            chapterSelect.OnChapterSelected -= OnChapterSelected;
        }

        protected void OnDestroy()
        {
            // Removes the NextEvent subscription added in InjectDependencies.
            communicationChannel.Unsubscribe<NextEvent>(OnNextEvent);
        }

        protected void Update()
        {
            // From the first NextEvent on, another NextEvent is raised on every frame.
            if (isGoingNext)
            {
                communicationChannel.Invoke(new NextEvent());
            }

            // When the EventSystem has lost its selection, for example after a click on empty
            // space, focus returns to the selected chapter's button so keyboard and controller
            // input still have a target.
            if (EventSystem.current.currentSelectedGameObject == null && buttonToFocusOn != null)
            {
                buttonToFocusOn.button.RefocusOnDefault();
            }
        }

        public void InjectDependencies(Fenralor.Utils.Events.IEventDispatcher communicationChannel, MissionUnlockedService missionUnlockService)
        {
            this.communicationChannel = communicationChannel;
            this.communicationChannel.Subscribe<NextEvent>(OnNextEvent);
            this.missionUnlockedService = missionUnlockService;

            for (int i = 0; i < buttons.Count; i++)
            {
                // Copies i so each submit lambda keeps its own index; capturing the loop variable
                // itself would leave every lambda reading its final value, buttons.Count.
                var index = i;
                var button = buttons[i];
                button.button.SubscribeToSubmit(() => { this.OnButtonClicked(this.buttons[index]); });
                SetActiveSelection(chapterSelect.Chapter);
            }

            SetLastUnlockedChapter();

            // Focus starts on the button SetActiveSelection picked for the current chapter; it
            // stays null if no entry matches that chapter.
            if (buttonToFocusOn != null)
            {
                buttonToFocusOn.button.RefocusOnDefault();
            }
        }

        private void OnNextEvent(NextEvent nextEvent)
        {
            isGoingNext = true;
        }

        private void SetLastUnlockedChapter()
        {         
            // The "current" marker goes to the last unlocked chapter even when a different chapter
            // is selected.
            var chapter = missionUnlockedService.GetLastUnlockedChapter();
                     
            for (int i = 0; i < buttons.Count; i++)
            {
                var button = buttons[i];

                // unlockPrevious is shown on each chapter that is still locked.
                button.unlockPrevious.SetActive(missionUnlockedService.IsChapterUnlocked(button.chapter) == false);
                button.currentChapterElement.SetActive(button.chapter == chapter);
            }
        }

        private void OnButtonClicked(ChapterButton chapterButton)
        {
            if (isGoingNext)
            {
                return;
            }

            // Selection takes two steps. With chapter A selected, pressing B makes B the
            // selection; pressing B again raises NextEvent only if B is unlocked. A locked chapter
            // can therefore be selected but never advanced from.
            if (chapterSelect.Chapter == chapterButton.chapter && missionUnlockedService.IsChapterUnlocked(chapterSelect.Chapter))
            {
                this.communicationChannel.Invoke(new NextEvent());
            }
            else
            {
                chapterSelect.Chapter = chapterButton.chapter;
            }
        }

        private void OnChapterSelected(MissionChapter chapter)
        {
            SetActiveSelection(chapter);

            if (buttonToFocusOn != null)
            {
                buttonToFocusOn.button.RefocusOnDefault();
            }
        }

        private void SetActiveSelection(MissionChapter chapter)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                var chapterButtonData = buttons[i];
                var open = missionUnlockedService.IsChapterUnlocked(chapterButtonData.chapter);

                if (open)
                {
                    chapterButtonData.chapterButton.SetActiveSelection(chapterButtonData.chapter != chapter);
                    if (chapterButtonData.lockElement != null)
                    {
                        // Unlocking removes the lock object for good; once Unity has destroyed it,
                        // the field compares equal to null and later passes skip it.
                        GameObject.Destroy(chapterButtonData.lockElement);
                    }

                    chapterButtonData.animator.SetBool(OPEN_HASH, true);
                    chapterButtonData.unlockedState.SetActive(true);
                }
                else
                {
                    // Locked chapters use SetNormal instead of SetActiveSelection, passing the
                    // same "not the selected chapter" flag.
                    chapterButtonData.chapterButton.SetNormal(chapterButtonData.chapter != chapter);
                    if (chapterButtonData.lockElement != null)
                    {
                        chapterButtonData.lockElement.SetActive(true);
                    }                                      
                    chapterButtonData.animator.SetBool(OPEN_HASH, false);
                    chapterButtonData.lockedState.SetActive(false);
                    chapterButtonData.unlockedState.SetActive(false);
                }

                chapterButtonData.chapterButton.SetHighlighted(chapterButtonData.chapter == chapter);

                // When no entry matches, for example with MissionChapter.None, buttonToFocusOn
                // keeps the button it held before.
                if (chapterButtonData.chapter == chapter)
                {
                    buttonToFocusOn = chapterButtonData;
                }
                
                // Progress is read for this button's chapter, so each label shows its own
                // completed/total text, e.g. "3/7".
                var missionData = missionUnlockedService.GetObjectiveProgression(chapterButtonData.chapter);
                chapterButtonData.dataCollected.text = string.Format("{0}/{1}", missionData.completedObjectives, missionData.totalObjectives);
            }
        }

        private void EnableInteraction(bool interactable)
        {
            // Each group loses both interactable and blocksRaycasts, so while input is off its
            // controls neither react nor catch pointer hits.
            for (int i = 0; i < disableInteractionGroups.Length; i++)
            {
                disableInteractionGroups[i].interactable = interactable;
                disableInteractionGroups[i].blocksRaycasts = interactable;
            }
        }

        /// <summary>
        /// EnableInput and DisableInput implement IInputToggler by switching every group in
        /// disableInteractionGroups together.
        /// </summary>
        public void EnableInput()
        {
            EnableInteraction(true);
        }

        public void DisableInput()
        {
            EnableInteraction(false);
        }
    }
}

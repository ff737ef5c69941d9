/*
 * Drives one objective icon: its animator flags for completed, failed and inactive, and its
 * chapter-specific text and sprite. On Awake it wraps the animator. It then takes the chapter of
 * the current mission in the service-located MissionSelectionService and applies that chapter's
 * entry. OverrideChapter applies another chapter's entry in its place.
 */
using I2.Loc;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MissionData = MissionDatabase.MissionData;

namespace Game
{
    public class ObjectiveTile : MonoBehaviour
    {
        [Serializable]
        public struct ObjectiveTileData
        {
            public MissionChapter missionChapter;
            public string description;
            public Sprite icon;
        }

        /// <summary>
        /// Animator parameter hashes are computed once and shared by all tiles.
        /// </summary>
        public static readonly int COMPLETED_HASH = Animator.StringToHash("finished");
        public static readonly int COMPLETED_INSTANT_HASH = Animator.StringToHash("finished_instant");
        public static readonly int FAILED_HASH = Animator.StringToHash("failed");
        public static readonly int FAILED_INSTANT_HASH = Animator.StringToHash("failed_instant");
        public static readonly int INACTIVE_HASH = Animator.StringToHash("inactive");

        [SerializeField]
        protected GameObject icon;
        [SerializeField]
        private Localize description;
        [SerializeField]
        private Localize descriptionStrikeThrough;
        [SerializeField]
        protected Animator markedCompletedAnimator;
        [SerializeField]
        private ObjectiveTileData[] chapterData;

        protected AnimatorWrapper animatorWrapper;

        protected virtual void Awake()
        {
            animatorWrapper = new AnimatorWrapper(markedCompletedAnimator);

            AssignChapterData();
        }

        public virtual void SetCompleted(bool instant)
        {
            // Exactly one completed flag is set: instant true sets finished_instant, false sets
            // finished.
            animatorWrapper.SetBool(COMPLETED_HASH, !instant);
            animatorWrapper.SetBool(COMPLETED_INSTANT_HASH, instant);
        }

        public virtual void SetFailed()
        {
            animatorWrapper.SetBool(FAILED_HASH, true);
        }

        public void SetInactive( bool inactive)
        {
            animatorWrapper.SetBool(INACTIVE_HASH, inactive);
        }

        private void AssignChapterData()
        {
            // Tiles with no chapter entries skip the service lookup altogether.
            if (chapterData.Length == 0)
            {
                return;
            }

            var missionSelectionService = GlobalServiceLocator.Instance.Get<MissionSelectionService>();
            var mission = missionSelectionService.CurrentMission as MissionData;
            AssignChapterIcon(mission.Chapter);
        }

        private void AssignChapterIcon(MissionChapter chapter)
        {
            if (chapterData.Length == 0)
            {
                return;
            }

            // With no entry for the chapter, FirstOrDefault gives a default struct, so the terms
            // and sprite become null.
            ObjectiveTileData data = chapterData.FirstOrDefault((c) => c.missionChapter == chapter);

            if (description != null)
            {
                description.SetTerm(data.description);

				// No ".Text" should be assigned, otherwise changing the language while updating the
				// results screen causes the strike through text to show on all tiles
                descriptionStrikeThrough.SetTerm(data.description);
            }

            // The sprite changes only when the icon carries an Image.
            var image = icon.GetComponent<Image>();

            if (image!=null)
            {
                image.sprite = data.icon;
            }
        }

        public void OverrideChapter(MissionChapter chapter)
        {
            AssignChapterIcon(chapter);
        }
    }
}

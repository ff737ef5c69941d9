/*
 * A node rule that is valid while the last chapter selected since activation equals the configured
 * chapter, or, with invert set, differs from it. It listens to ChapterSelectionService only
 * between OnActivate and OnDeactivate.
 */
using Fenralor.Utils;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
    using Fenralor.Utils.Services;

    public class ChapterSelectRule : Rule
    {
        private ChapterSelectionService chapterSelect;
        [SerializeField] private MissionChapter chapter;
        [SerializeField] private bool invert;
        /// <summary>
        /// Starts false and changes only on a selection event, so right after activation Valid
        /// stays false, even with invert set, until a chapter is chosen.
        /// </summary>
        private bool chapterFound;

        public override bool Valid
        {
            get
            {
                return chapterFound;
            }
        }

        public override string DisplayName
        {
            get
            {
                return chapter + (this.invert == false ? string.Empty : "Not ") + " Selected";
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            chapterSelect = GlobalServiceLocator.Instance.Get<ChapterSelectionService>();
            chapterSelect.OnChapterSelected += OnChapterSelected;
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
            chapterSelect.OnChapterSelected -= OnChapterSelected;
        }

        private void OnChapterSelected(MissionChapter obj)
        {
            chapterFound = invert == false ? obj == this.chapter : obj != this.chapter;
        }
    }
}

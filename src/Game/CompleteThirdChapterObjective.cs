/*
 * Ties the chapter-completion objective to the Orlando mission chapter.
 */
using UnityEngine;

namespace Game
{
public class CompleteThirdChapterObjective : CompleteChapterBaseObjective
{
    public override MissionChapter MissionChapter { get { return MissionChapter.Orlando; } }
}
}

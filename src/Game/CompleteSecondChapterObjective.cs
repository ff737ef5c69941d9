/*
 * Ties the chapter-completion objective to the Afghanistan mission chapter.
 */
namespace Game
{
public class CompleteSecondChapterObjective : CompleteChapterBaseObjective
{
    public override MissionChapter MissionChapter { get { return MissionChapter.Afghanistan; } }
}
}

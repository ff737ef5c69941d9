/*
 * Ties the chapter-completion objective to the ISS mission chapter.
 */
namespace Game
{
public class CompleteFourthChapterObjective : CompleteChapterBaseObjective
{
    public override MissionChapter MissionChapter { get { return MissionChapter.ISS; } }
}
}

/*
 * Dubai is 0, Afghanistan 1, Orlando fixed at 3, ISS 4 and None 5; no member is 2.
 */
namespace Game
{
    public enum MissionChapter
    {
        Dubai,
        Afghanistan,
        Orlando = 3,
        ISS,
        None
    }
}

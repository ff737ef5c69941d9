/*
 * Left is 1 and Right is 0, so Right is the default value.
 */
namespace Game
{
    public enum Side
    {
        Left = 1,
        Right = 0
    }
}

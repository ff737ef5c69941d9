/*
 * Left and Right commands, with None as the zero default.
 */
namespace Game
{
    public enum DirectionCommand
    {
        None,
        Left,
        Right
    }
}

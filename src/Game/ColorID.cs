/*
 * Red is 0 and the others are 1, 2, 4, 8 and 16.
 */
namespace Game
{
    public enum ColorID
    {
        Red = 0,
        Green = 1,
        Blue = 2,
        Yellow = 4,
        Purple = 8,
        Orange = 16,
    }
}

/*
 * Emission kinds start at 1, so the zero default matches no member.
 */
namespace Game
{
    public enum EmissionID
    {
        Gas=1,
        LargeGas = 2,
    }
}

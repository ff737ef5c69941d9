/*
 * Irregularly shaped element that exposes its forward vector.
 */
namespace Game
{
    public interface IIrregularShape : IPuzzleObjectProperty
    {
        UnityEngine.Vector3 Forward { get; }
    }
}

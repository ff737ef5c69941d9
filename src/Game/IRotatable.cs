/*
 * Element with a settable stored angle and an ApplyAngle call.
 */
namespace Game
{
    public interface IRotatable : IPuzzleObjectProperty
    {
        float StoredAngle { get; set; }
        void ApplyAngle();
    }
}

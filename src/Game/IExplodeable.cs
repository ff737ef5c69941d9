/*
 * Explodable element with a settable exploded flag and an Explode call.
 */
namespace Game
{
    public interface IExplodeable : IPuzzleObjectProperty
    {
       bool Exploded { get; set; }
        void Explode();
    }
}

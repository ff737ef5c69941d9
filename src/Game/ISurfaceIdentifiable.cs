/*
 * Element that reports its SurfaceIdentifiers surface type.
 */
namespace Game
{
    public interface ISurfaceIdentifiable : IPuzzleObjectProperty
    {
        SurfaceIdentifiers SurfaceIdentifier { get; }
    }
}

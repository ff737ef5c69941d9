/*
 * Surface materials, with None at zero as the default.
 */
namespace Game
{
    public enum SurfaceIdentifiers
    {
        None,
        Stone,
        Wood,
        Glass,
        Water,
        Ice,
        Steel,
        Snow,
        Plastic
    }
}

/*
 * Animated element with object and surface heights, a settable floating flag and a water level
 * setter.
 */
namespace Game
{
    public interface IFloatable : IPuzzleObjectProperty, IAnimated
    {
        float ObjectHeight { get; }
        float SurfaceHeight { get; }
        bool IsFloating { get; set; }
        void SetWaterLevel(float waterLevel);
    }
}

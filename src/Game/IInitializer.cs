/*
 * Anything that has a single parameterless Initialize call.
 */
namespace Game
{
    public interface IInitializer
    {
        void Initialize();
    }
}

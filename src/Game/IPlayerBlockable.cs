/*
 * Element whose blocking state can be read and set.
 */
namespace Game
{
    public interface IPlayerBlockable : IPuzzleObjectProperty
    {
        bool IsBlocking { get;}
        void SetBlocking(bool to);
    }
}

/*
 * Command run by Perform that exposes its interaction info and completion.
 */
namespace Game
{
    public interface IPuzzleCommand
    {
        InteractionInfo InteractionInfo { get; }
        bool Completed { get; }
        void Perform();
    }
}

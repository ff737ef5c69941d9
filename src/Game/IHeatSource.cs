/*
 * Heat source with active and start-active states, a settable depleted flag, a
 * remove-when-depleted option and a Consume call.
 */
namespace Game
{

    public interface IHeatSource : IPuzzleObjectProperty
    {
        bool IsActive { get; set; }
        bool StartActive { get; }
       
        bool Depleted { get; set; }
        bool RemoveWhenDepleted { get; }
        void Consume();
    }
}

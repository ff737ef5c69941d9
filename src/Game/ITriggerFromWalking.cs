/*
 * Walking-triggered element with a settable on state.
 */
namespace Game
{
    public interface ITriggerFromWalking : IPuzzleObjectProperty
    {
        bool IsOn { get; set; }
    }
}

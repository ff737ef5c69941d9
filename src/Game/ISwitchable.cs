/*
 * ColorID-keyed switchable element with an IAnimator and a settable on state.
 */
namespace Game
{
    public interface ISwitchable : IPuzzleObjectProperty
    {
        ColorID ID { get; }
        IAnimator Animator { get; }
        bool IsOn { get; set; }
    }
}

/*
 * ColorID-keyed switch with gizmo data, a forward vector and an animator. It holds a settable
 * pending DirectionCommand and has ResetCommand for it.
 */
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    public interface IDirectionalSwitch : IPuzzleObjectProperty, IGizmo
    {
        ColorID ID { get; }
        Vector3 Forward { get; }
        AnimatorWrapper AnimatorWrapper { get; }
        DirectionCommand PendingCommand { get; set; }
        void ResetCommand();
    }
}

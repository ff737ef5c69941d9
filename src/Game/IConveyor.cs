/*
 * Conveyor that reports its current direction and running state, with a direction reset.
 */
using UnityEngine;

namespace Game
{
    public interface IConveyor : IPuzzleObjectProperty
    {
        Vector3 CurrentDirection { get; }
        bool IsRunning { get; }
        void ResetDirection();
    }
}

/*
 * Electrifier with a contact point and an on state.
 */
using UnityEngine;

namespace Game
{
    public interface IElectrifier : IPuzzleObjectProperty
    {
        Vector3 ContactPoint { get; }
        bool IsOn { get; }
    }
}

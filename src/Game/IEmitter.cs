/*
 * Emitter of an EmissionID kind from an origin along a direction, with a settable ignite-on-start
 * flag.
 */
using UnityEngine;

namespace Game
{
    public interface IEmitter: IPuzzleObjectProperty
    {
        EmissionID EmissionType { get; }
        Vector3 EmissionOrigin { get; }
        Vector3 EmissionDirection { get; }
        bool IgniteOnStart { get; set; }

    }
}

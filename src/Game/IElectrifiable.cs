/*
 * Element with a current box that can be marked electrified.
 */
using UnityEngine;

namespace Game
{
    public interface IElectrifiable : IPuzzleObjectProperty 
    {
        Bounds CurrentBox { get; }
        bool Electrified { get; set; }
    }

}

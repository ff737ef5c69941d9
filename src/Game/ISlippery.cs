/*
 * Element that reports whether it is slippery.
 */
using UnityEngine;
namespace Game
{
    public interface ISlippery : IPuzzleObjectProperty
    {
        bool IsSlippery { get; }
    }
}

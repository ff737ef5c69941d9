/*
 * Rule that can be evaluated and lists its puzzle inputs.
 */
using System.Collections.Generic;

namespace Game
{
    public interface IPuzzleRule
    {
        void Evaluate ();
        List<IPuzzleInput> GetInput();
    }
}

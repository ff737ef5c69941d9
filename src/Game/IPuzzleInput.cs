/*
 * Disposable source that yields puzzle commands from GetCommand.
 */
using System;

namespace Game
{
    public interface IPuzzleInput : IDisposable
    {
        IPuzzleCommand GetCommand();
    }
}

/*
 * Disposable, selectable input source at a position. It raises OnInputReceived, and the
 * InputReceivedEvent delegate passes the component itself to handlers.
 */
using System;
using UnityEngine;
using Game;

namespace Game
{
    public delegate void InputReceivedEvent(IInputComponent component);
    public interface IInputComponent : IDisposable
    {
        event InputReceivedEvent OnInputReceived;
        Vector3 Position { get; }
        void Select(bool selected);
        bool Selected { get; }
    }
}

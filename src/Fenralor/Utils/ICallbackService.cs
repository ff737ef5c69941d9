/*
 * A service that exposes Unity lifecycle callbacks as events: GUI, focus, pause, quit, render
 * object and gizmo drawing, plus the update, fixed-update and late-update ticks.
 */
using System;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils
{
    public interface ICallbackService : IService
    {
        event Action GUIEvent;
        event Action<bool> ApplicationFocusEvent;
        event Action<bool> ApplicationPauseEvent;
        event Action ApplicationQuitEvent;
        event Action RenderObjectEvent;
        event Action DrawGizmosEvent;
        event Action UpdateEvent;
        event Action FixedUpdateEvent;
        event Action LateUpdateEvent;
    }
}

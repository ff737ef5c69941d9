/*
 * A disposable cutscene element that is started, then updated with the event channel, the holder
 * transform and the current time.
 */
using System;

using UnityEngine;

using Fenralor.Utils.Events;

namespace Fenralor.Utils.Cutscene
{
    public interface ICutsceneElement : IDisposable
    {
        float EndTime { get; }

        void Start();
        void Update(IEventDispatcher eventChannel, Transform cutsceneHolder, float time);
    }

}

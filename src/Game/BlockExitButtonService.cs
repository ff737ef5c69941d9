/*
 * Holds whether exiting is allowed: false while the scope runs and true after it stops, with
 * OnStateChanged fired on each Start and Stop.
 */
using System;
using UnityEngine;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.Flow;

namespace Game
{
    public class BlockExitButtonService : IScopedService
    {
        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check.
        /// </summary>
        public event Action<bool> OnStateChanged = delegate { };

        public bool CanExitGame { get; private set; } = true;

        public void Start()
        {
            CanExitGame = false;
            OnStateChanged(CanExitGame);
        }

        public void Stop()
        {
            CanExitGame = true;
            OnStateChanged(CanExitGame);
        }
    }
}

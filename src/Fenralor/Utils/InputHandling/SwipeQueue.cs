/*
 * Keeps the most recent swipe from SwipeManager for TIME_TO_LIVE seconds. Any handler that
 * subscribes in that window gets it replayed at once, unless SwipeHandled has already cleared it.
 */
namespace Fenralor.Utils.InputHandling {
    using System;
    using Fenralor.Utils.Services;

    public class SwipeQueue: IService {
		const float TIME_TO_LIVE = 0.35f;
		SwipeManager.SwipeHandle heldSwipe;
		Timer timeToLiveTimer;

        event Action<SwipeManager.SwipeHandle> onSwipeDetected = delegate {};
        public event Action<SwipeManager.SwipeHandle> OnSwipeDetected {
            add {
                // Removing first means a handler added twice ends up registered once.
                onSwipeDetected -= value;
                onSwipeDetected += value;

                // Checking heldSwipe first also prevents reading the timer before the first swipe
                // creates it.
                if (heldSwipe != null && !timeToLiveTimer.expired) {
                    value (heldSwipe);
                }
            }

            remove {
                onSwipeDetected -= value;
            }
        }

		public SwipeQueue (SwipeManager swipeManager) {
			swipeManager.onSwipeDetected += SwipeDetected;
		}

		public void SwipeHandled (SwipeManager.SwipeHandle handle) {
			if (heldSwipe == handle) {
				heldSwipe = null;
			}
		}

		void SwipeDetected (SwipeManager.SwipeHandle handle) {
			heldSwipe = handle;
			// Each new swipe replaces the held one and restarts its lifetime.
			timeToLiveTimer = new Timer (TIME_TO_LIVE);
			onSwipeDetected (handle);
		}
	}
}

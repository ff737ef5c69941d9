/*
 * Counts player moves within a scope. Each PerformCommandEvent adds one, each
 * CheckpointActivatedEvent saves the count as LastProgress, and a RetryEvent rolls the count back.
 * InjectDependencies must run before Start, because Start subscribes through the injected
 * GlobalEvents; Stop removes the same three handlers.
 */
using System;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;

namespace Game
{
    public class MoveTrackerService : IScopedService
    {
        private int movesTaken;
        private int lastProgress;
        private GlobalEvents globalEvents;

        public MoveTrackerService()
        {
        }

        public int MovesTaken
        {
            get { return movesTaken; }
        }
        
        public int LastProgress
        {
            get { return lastProgress; }
        }

        public void InjectDependencies( GlobalEvents globalEvents )
        {
            this.globalEvents = globalEvents;
        }

        /// <summary>
        /// Start zeroes the move count but leaves LastProgress unchanged.
        /// </summary>
        public void Start()
        {
            globalEvents.Subscribe< PerformCommandEvent >( OnPlayerMoved );
            globalEvents.Subscribe< RetryEvent >( OnRetry );
            globalEvents.Subscribe< CheckpointActivatedEvent >( OnCheckpointReached );
            
            movesTaken = 0;
        }

        public void Stop()
        {
            globalEvents.Unsubscribe< PerformCommandEvent >( OnPlayerMoved );
            globalEvents.Unsubscribe< RetryEvent >( OnRetry );
            globalEvents.Unsubscribe< CheckpointActivatedEvent >( OnCheckpointReached );
        }

        /// <summary>
        /// With any checkpoint held, the count returns to the last snapshot. For example: 5 moves,
        /// a checkpoint (snapshot 5), 3 more moves (8), then a retry brings it back to 5. With no
        /// checkpoint, or no Player in the global locator, it restarts from 0.
        /// </summary>
        private void OnRetry( RetryEvent evt )
        {
            Player player = GlobalServiceLocator.Instance.Get<Player>();
            if (player != null && player.Checkpoints.Count > 0)
            {
                movesTaken = lastProgress;
            }
            else
            {
                movesTaken = 0;
            }
        }

        private void OnCheckpointReached( CheckpointActivatedEvent evt )
        {
            lastProgress = movesTaken;
        }

        private void OnPlayerMoved( PerformCommandEvent evt )
        {
            movesTaken++;
        }
    }
}

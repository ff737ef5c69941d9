/*
 * Each execution hands every IFollowPlayer node's element to the FollowerService, then completes
 * at once or, while the service still has pending followers, when it raises OnFollowingComplete.
 * Completion recenters every follower node. Swipes during the executor's lifetime speed the
 * service up, and Dispose unsubscribes from both events and drops the speed again through the
 * service.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.InputHandling;
using Fenralor.Utils.Services;

namespace Game
{
    /// <summary>
    /// Follow Player Executor.
    /// 
    /// Handles all the updating nodes which would follow the player in the trail.
    /// </summary>
    public class FollowPlayerExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get; private set; }
        public int Priority { get { return 100; } }
        public bool Continuous { get { return false; } }
        public bool Final { get { return false; } }
        public bool First => !Final;

        private readonly List<Node> followers;
        private readonly FollowerService followerService;
        private readonly SwipeQueue swipeQueue;
        private readonly LevelGraph graph;

        public FollowPlayerExecutor(Player player, LevelGraph graph)
        {
            this.graph = graph;
            followerService = GlobalServiceLocator.Instance.Get<FollowerService>();
            swipeQueue = GlobalServiceLocator.Instance.Get<SwipeQueue>();
            // Followers are gathered once at construction.
            followers = graph.GetNodes<IFollowPlayer>();
            swipeQueue.OnSwipeDetected += OnSwipeDetected;
        }

        public void Execute()
        {
            for (int i = 0; i < followers.Count; ++i)
            {
                IFollowPlayer follower = followers[i].SourceElement as IFollowPlayer;
                followerService.ProcessFollower(follower, graph);
            }

            if (followerService.PendingFollowers)
            {
                // Completion is deferred to the service event; Dispose removes this handler.
                followerService.OnFollowingComplete += Complete;
            }
            else
            {
                Complete();
            }
        }

        public void Dispose()
        {
            followerService.OnFollowingComplete -= Complete;
            swipeQueue.OnSwipeDetected -= OnSwipeDetected;

            followerService.DropSpeed(graph);
        }

        private void OnSwipeDetected(SwipeManager.SwipeHandle handle)
        {
            followerService.SpeedUp();
        }

        /// <summary>
        /// Recenters every follower before reporting completion.
        /// </summary>
        private void Complete()
        {
            for (int i = 0; i < followers.Count; ++i)
            {
                followers[i].Center();
            }
            Completed = true;
        }

    }
}

/*
 * On each GameService mission start, records whether MissionUnlockedService reports that mission
 * as already completed, and exposes the result as IsReplay for the analytics trackers. The value
 * is false until the first mission start, and retries refresh it too.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class MissionTrackerService : IService
    {
        private bool isReplay;
        private MissionUnlockedService missionUnlockedService;
        
        public MissionTrackerService( GameService gameService, MissionUnlockedService missionUnlockedService )
        {
            this.missionUnlockedService = missionUnlockedService;

            gameService.OnMissionStartedEvent += OnMissionStartedEvent;
        }

        public bool IsReplay
        {
            get{ return isReplay; }
        }
        private void OnMissionStartedEvent( IMissionData missionData , bool isRetry )
        {
            isReplay = missionUnlockedService.IsMissionCompleted( missionData );
        }
    }
}

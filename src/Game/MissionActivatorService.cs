/*
 * Tracks which mission is active and announces its start and end through events. ActivateMission
 * stores the data, then raises the start event with the retry flag; StopActiveMission clears it,
 * then raises the end event with the mission that had been active.
 */
namespace Game
{
    using Fenralor.Utils.Services;
    using Fenralor.Utils.GameService;
    
    public class MissionActivatorService : IService, IMissionActivator
    {
		#region properties
        public IMissionData ActiveMission { get; private set; }
		#endregion

        #region public methods
        public void ActivateMission(IMissionData data, bool isRetry)
        {
            this.ActiveMission = data;
            this.OnMissionStartedEvent(data, isRetry);
        }

        public void StopActiveMission()
        {
            // Captured before clearing, so end listeners still receive the mission while
            // ActiveMission already reads null; with nothing active they receive null.
            IMissionData endedMission = this.ActiveMission;
            this.ActiveMission = null;
            this.OnMissionEndedEvent(endedMission);
        }
        #endregion

        /// <summary>
        /// Both events start with an empty delegate, so raising them needs no null check.
        /// </summary>
        public event MissionStartedHandler OnMissionStartedEvent = delegate { };
        public event MissionHandler OnMissionEndedEvent = delegate { };
    }
}

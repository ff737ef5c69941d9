/*
 * Starts and stops the active mission and reports these through events. The start event carries a
 * retry flag, and a separate quit handler type carries a preLevelStart flag.
 */
namespace Fenralor.Utils.GameService
{
    public delegate void MissionStartedHandler(IMissionData missionData, bool isRetry);

    public delegate void MissionHandler(IMissionData missionData);

    public delegate void MissionQuitHandler(IMissionData missionData, bool preLevelStart);

    public interface IMissionActivator
    {
        void ActivateMission(IMissionData data, bool isRetry);
        void StopActiveMission();

        IMissionData ActiveMission { get; }

        event MissionStartedHandler OnMissionStartedEvent;
        event MissionHandler OnMissionEndedEvent;
    }
}

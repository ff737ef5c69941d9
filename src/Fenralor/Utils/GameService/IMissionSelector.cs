/*
 * Holds the current mission and raises an event with the previous and the new mission when the
 * selection changes.
 */
namespace Fenralor.Utils.GameService
{
    public delegate void MissionSelectedHandler(IMissionData previousMissionData, IMissionData newMissionData);

    public interface IMissionSelector
    {
        IMissionData CurrentMission { get; }

        event MissionSelectedHandler OnMissionSelected;
    }
}

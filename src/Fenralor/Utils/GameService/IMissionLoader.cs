namespace Fenralor.Utils.GameService
{
    public interface IMissionLoader
    {
        /// <summary>
        /// Loads a new mission and discards the old one 
        /// </summary>
        /// <param name="data"></param>
        void Load(IMissionData data);

        /// <summary>
        /// Discards the current mission
        /// </summary>
        void CleanUp();
                
        /// <summary>
        /// Holds the mission from the last Load, which replaces any earlier one.
        /// </summary>
        IMissionData LoadedMission { get; }

        event MissionHandler OnMissionLoadedEvent;

        /// <summary>
        /// Loading progress of the current load.
        /// </summary>
        float Progress { get; }
    }
}

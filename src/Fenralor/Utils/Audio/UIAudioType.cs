/*
 * Named keys for interface sounds, each constant's value identical to its own name, so a key reads
 * the same in code and as text. Being const, they are implicitly static and are used as
 * UIAudioType.BUTTON_HUD without creating an instance.
 */
namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// Holds only constants; there is no state or behavior to instantiate.
    /// </summary>
    public class UIAudioType
    {
        public const string BUTTON_CHAPTER = "BUTTON_CHAPTER";
        public const string BUTTON_MISSION = "BUTTON_MISSION";
        public const string FOCUS_COUNTRY = "FOCUS_COUNTRY";
        public const string BUTTON_HUD = "BUTTON_HUD";
        public const string INTERACT_GIZMO = "INTERACT_GIZMO";
        public const string INTERACT_ARROW = "INTERACT_ARROW";
        public const string REACHED_CHECKPOINT = "REACHED_CHECKPOINT";
        public const string RESULTS_SHOW = "RESULTS_SHOW";
        public const string RESULTS_HIDE = "RESULTS_HIDE";
        public const string RESULTS_OBJECTIVE_SUCCESS = "RESULTS_OBJECTIVE_SUCCESS";
        public const string RESULTS_DATA_MOVE_START = "RESULTS_DATA_MOVE_START";
        public const string RESULTS_DATA_MOVE_END = "RESULTS_DATA_MOVE_END";
        public const string HUD_TOGGLE_OPEN = "HUD_TOGGLE_OPEN";
        public const string HUD_TOGGLE_CLOSE = "HUD_TOGGLE_CLOSE";
        public const string HUD_OBJECTIVE_SUCCESS = "HUD_OBJECTIVE_SUCCESS";
        public const string HUD_OBJECTIVE_FAIL = "HUD_OBJECTIVE_FAIL";
        public const string BUTTON_GENERIC = "BUTTON_GENERIC";
        public const string BUTTON_CONFIRM = "BUTTON_CONFIRM";
        public const string BUTTON_CANCEL = "BUTTON_CANCEL";
        /// <summary>
        /// Unlike the other keys, STOP_ALL does not name a single sound event.
        /// </summary>
        public const string STOP_ALL = "STOP_ALL";
    }
}

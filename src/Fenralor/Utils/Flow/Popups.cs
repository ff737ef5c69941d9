/*
 * Names popups with string constants whose values repeat their own names.
 */
namespace Fenralor.Utils.Flow
{
    /// <summary>
    /// Popup constants
    /// </summary>
    public class Popups
    {
        /// <summary>
        /// Const values are copied into calling code at compile time, so a changed value needs that
        /// code rebuilt.
        /// </summary>
        public const string LOADER = "LOADER";
        public const string REVIEW_APP = "REVIEW_APP";
        public const string AD_UNAVAILABLE = "AD_UNAVAILABLE";
        public const string TRY_AGAIN_LATER = "TRY_AGAIN_LATER";
        public const string GO_ONLINE = "GO_ONLINE";
    }
}

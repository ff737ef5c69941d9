namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for objects that require to render GUI.
    /// </summary>
    public interface IOnGUI
    {
        /// <summary>
        /// Called when GUI is rendered.
        /// </summary>
        void OnGUI();
    }
}

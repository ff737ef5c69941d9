namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for objects that require to be late-updated.
    /// </summary>
    public interface ILateUpdatable
    {
        /// <summary>
        /// Called after the regular updates of the frame.
        /// </summary>
        void LateUpdate();
    }
}

namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for objects that require to be fixed-updated.
    /// </summary>
    public interface IFixedUpdatable
    {
        /// <summary>
        /// Called on the fixed physics step.
        /// </summary>
        void FixedUpdate();
    }
}

namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for objects that require to be updated.
    /// </summary>
    public interface IUpdatable
    {
        /// <summary>
        /// Called once per frame.
        /// </summary>
        void Update();
    }
}

namespace Fenralor.Utils
{
    /// <summary>
    /// Interface that represents an object that can be in an invalid state
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// False when the object is in an invalid state.
        /// </summary>
        bool IsValid { get; }
    }
}

namespace Fenralor.GameLocalizer
{
    /// <summary>
    /// Interface for a handle. Typically they maintain a list of
    /// all created handles.
    /// 
    /// Shared paradigm is to create a handle and assign your callback 
    /// to it in its constructor. The handle will take care of calling
    /// your method at the appropriate time.
    /// </summary>
    public interface IHandle
    {
        bool isValid { get; }
        bool hasError { get; }
        string error { get; }

        /// <summary>
        /// Takes the error text; hasError and error are the read side of this state.
        /// </summary>
        void SetError(string error);
    }
}

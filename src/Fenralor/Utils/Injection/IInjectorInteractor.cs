namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for objects that are able to interact with the
    /// injector system through a given handle to the wrapper injector
    /// object.
    /// </summary>
    public interface IInjectorInteractor
    {
        /// <summary>
        /// Gives the object a handle to the wrapping injector.
        /// </summary>
        void RegisterInjector(InterfaceInjectorHandle injector);
    }
}

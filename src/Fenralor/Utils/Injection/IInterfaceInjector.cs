namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for an object that works as an interface-injector,
    /// capable of routing an object to a number of modules.
    /// </summary>
    public interface IInterfaceInjector : IInjectorModule
    {
        /// <summary>
        /// Returns the routed module of type T.
        /// </summary>
        T GetModule<T>() where T : class, IInjectorModule;
    }
}

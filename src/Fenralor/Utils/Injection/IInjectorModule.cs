using System;
namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for an object that wishes to be able to work as
    /// an injector. The injector will call these methods.
    /// </summary>
    public interface IInjectorModule : IDisposable
    {
        /// <summary>
        /// Injects an object with objects related to this module type.
        /// </summary>
        void Inject(object o);

        /// <summary>
        /// Removes all injections on the object.
        /// </summary>
        void Remove(object o);

        /// <summary>
        /// A description of all the objects in this module, handy for logging.
        /// </summary>
        string Log();

        /// <summary>
        /// Returns a copy of the module.
        /// </summary>
        IInjectorModule Clone();
    }
}

using System;
namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface exposing the ability to get and add objects
    /// that can be injected into other objects.
    /// </summary>
    public interface IDependencyInjector : IInjectorModule, IDisposable
    {
        /// <summary>
        /// The identifier tells apart several injectables of the same type; null means none.
        /// </summary>
        T GetInjectable<T>(string identifier = null);
        void AddInjectable<T>(T obj, string identifier = null);
        /// <summary>
        /// Unlike AddInjectable, this overwrites an existing registration.
        /// </summary>
        void ReplaceInjectable<T>(T obj, string identifier = null);
        /// <summary>
        /// Returns whether anything was removed.
        /// </summary>
        bool RemoveInjectable<T>(string identifier = null);
    }
}

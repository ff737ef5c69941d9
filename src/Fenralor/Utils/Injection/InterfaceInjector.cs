/*
 * Hands an object to an ordered list of injector modules. Inject gives it to each module, first to
 * last, and then hands any IInjectorInteractor a handle back to this injector so it can inject and
 * remove the objects it makes. Remove walks the modules last to first. Log, Clone and Dispose pass
 * on to every module.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// Routes every injected or removed object through each of its modules, in order.
    /// </summary>
    public class InterfaceInjector : IInterfaceInjector
    {
        private readonly List<IInjectorModule> modules;

        /// <summary>
        /// The params array is copied into a list, and the order given here is the order Inject
        /// uses; Remove uses the reverse.
        /// </summary>
        public InterfaceInjector(params IInjectorModule[] modules)
        {
            this.modules = modules.ToList();
        }

        public T GetModule<T>() where T : class, IInjectorModule
        {
            // Null when no module is of type T; with several, the first in list order wins.
            return modules.OfType<T>().FirstOrDefault();
        }

        public void Inject(object o)
        {
            foreach (IInjectorModule module in modules)
            {
                module.Inject(o);
            }
            // The handle is given only after every module has taken the object, and a new handle
            // is made on each Inject.
            IInjectorInteractor interactor = o as IInjectorInteractor;
            if (interactor != null)
            {
                interactor.RegisterInjector(new InterfaceInjectorHandle(this));
            }
        }

        public void Remove(object o)
        {
            // Walking backwards undoes the modules in the opposite order to Inject.
            for (int i = modules.Count - 1; i >= 0; i--)
            {
                modules[i].Remove(o);
            }
        }

        public string Log()
        {
            return string.Join("\n", modules.Select(module => module.Log()));
        }

        public IInjectorModule Clone()
        {
            // Each module is cloned, so the copy holds no module shared with this injector.
            return new InterfaceInjector(modules.Select(module => module.Clone()).ToArray());
        }

        public void Dispose()
        {
            modules.ForEach(module => module.Dispose());
        }
    }

    /// <summary>
    /// What an IInjectorInteractor gets: lets it inject (and later remove) the objects it creates.
    /// </summary>
    public class InterfaceInjectorHandle
    {
        private readonly IInterfaceInjector injector;

        public InterfaceInjectorHandle(IInterfaceInjector injector)
        {
            this.injector = injector;
        }

        public void Inject(object o)
        {
            injector.Inject(o);
        }

        public void Remove(object o)
        {
            injector.Remove(o);
        }
    }
}

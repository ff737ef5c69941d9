using Fenralor.Utils.Services;

namespace Fenralor.Utils.Console
{
    /// <summary>
    /// The in-game developer console; input handlers take it so they can report to it.
    /// </summary>
    public class ConsoleService : IService
    {
    }
}

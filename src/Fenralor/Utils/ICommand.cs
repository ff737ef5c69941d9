/*
 * A command that can be executed and later destroyed.
 */
namespace Fenralor.Utils
{
    public interface ICommand
    {
        void Execute();
        void Destroy();
    }

}

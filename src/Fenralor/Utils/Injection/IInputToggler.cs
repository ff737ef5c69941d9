/*
 * Something whose input can be switched on and off.
 */
namespace Fenralor.Utils.Injection
{
    public interface IInputToggler
    {
        void EnableInput();
        void DisableInput();
    }
}

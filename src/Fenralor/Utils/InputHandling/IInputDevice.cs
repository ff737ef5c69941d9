/*
 * Reads named axes, and whether a named button is held, pressed or released.
 */
using Fenralor.Utils.Injection;
namespace Fenralor.Utils.InputHandling
{
    public interface IInputDevice
    {
        float GetAxis(string axisName);
        bool GetButton(string name);
        bool GetButtonDown(string name);
        bool GetButtonUp(string name);
    }
}

/*
 * A cutscene part that can be told to disable itself.
 */
namespace Fenralor.Utils.Cutscene
{
    public interface ICutsceneComponent
    {
        void Disable();
    }
}

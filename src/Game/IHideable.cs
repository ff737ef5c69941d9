/*
 * An object that can be hidden or shown, and reports whether it is hidden.
 */
namespace Game
{
    public interface IHideable
    {
        bool Hidden { get; }
        void Hide();
        void Show();
    }
}

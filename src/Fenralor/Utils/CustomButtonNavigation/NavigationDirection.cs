/*
 * Declares a two-member enum, UP and DOWN, for button navigation.
 */
namespace Fenralor.Utils.CustomButtonNavigation
{
    public enum NavigationDirection
    {
        /// <summary>
        /// With no explicit values, UP is 0 and DOWN is 1.
        /// </summary>
        UP,
        DOWN
    }
}

namespace Fenralor.Utils.CustomButtonNavigation
{
    /// <summary>
    /// The name is spelled this way in code; renaming it breaks every reference.
    /// </summary>
    public enum NaviationDirection
    {
        UP,
        DOWN
    }
}

/*
 * String keys for the HUD, popup and result screen transition contexts.
 */
namespace Game
{
    public static class LocalTransitionContext
    {
        public const string HUD="HUD";
        public const string POPUP="POPUP";
        public const string RESULT_SCREEN = "RESULT_SCREEN";
    }
}

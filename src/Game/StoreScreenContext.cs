/*
 * Store screen contexts, with NONE at zero and the others one to five.
 */
namespace Game
{
    public enum StoreScreenContext
    {
        NONE = 0,

        MAIN_MENU = 1,
        AREA_SELECT = 2,
        CHAPTER_SELECT = 3,
        GAME = 4,
        DEBUG_MENU = 5
    }
}

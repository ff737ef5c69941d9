/*
 * Holds string keys for commodity types, currently only research points.
 */
namespace Game
{
    public static class CommodityTypes
    {
        public const string RESEARCH_POINT = "research_point";
    }
}

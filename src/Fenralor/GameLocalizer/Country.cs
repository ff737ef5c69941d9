/*
 * Lists the countries used for localization. Unknown is fixed at zero, and every later member
 * counts upward from one in declaration order.
 */
namespace Fenralor.GameLocalizer
{
    public enum Country
    {
        /// <summary>
        /// Unknown is the default value of any unassigned Country.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// USA is 1 and each later member is one more, so Argentina ends at 35. Inserting a member
        /// mid-list renumbers all members after it.
        /// </summary>
        USA,
        HongKong,
        Belgium,
        Germany,
        Brazil,
        Russia,
        Spain,
        Thailand,
        Hungary,
        Japan,
        Netherlands,
        Greece,
        Finland,
        Italy,
        LatinAmerica,
        Denmark,
        CzechRepublic,
        Korea,
        Romania,
        Norway,
        Sweden,
        Poland,
        Turkey,
        Australia,
        Taiwan,
        Mexico,
        NewZealand,
        GreatBritain,
        France,
        Portugal,
        India,
        China,
        Colombia,
        Chile,
        Argentina
    }
}

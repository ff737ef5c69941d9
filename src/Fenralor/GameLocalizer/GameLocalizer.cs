/*
 * Lists the languages the localizer can name, and a small generic interface for an item whose
 * localized value is read through Value.
 */
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Injection;
using UnityEngine;

namespace Fenralor.GameLocalizer
{
    /// <summary>
    /// Unknown is listed first, so it is the enum's default (zero) value.
    /// </summary>
    public enum Language
    {
        Unknown,
        Chinese,
        Dutch,
        English,
        French,
        German,
        Portuguese,
        Russian,
        Spanish,
        Thai,
        Hungarian,
        Japanese,
        Greek,
        Finnish,
        Italian,
        Danish,
        Czech,
        Korean,
        Romanian,
        Norwegian,
        Swedish,
        Polish,
        Turkish,
        Galician,
        Base
    }
	

    public interface LocalizedItem<T>
    {
        T Value { get; }
    }
}

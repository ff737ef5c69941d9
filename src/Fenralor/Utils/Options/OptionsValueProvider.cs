using System.Collections.Generic;
namespace Fenralor.Utils.Options
{
    /// <summary>
    /// Interface that represents an option value which can be set through a custom UI
    /// Examples of custom UI are sliders, cycleButtons and toggleButtons
    /// See IToggledValueProvider and IRangedValueProvider for examples of what UI they represent
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IValueProvider<T>
    {
        /// <summary>
        /// Settable, so UI changes write straight back to the option.
        /// </summary>
        T Value { get; set; }
    }

    /// <summary>
    /// An IValueProvider that can change value between a continous range of values by setting a Min and a Max value
    /// This represents the IValueProviderRenende UI component
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IRangedValueProvider<T> : IValueProvider<T>
    {
        /// <summary>
        /// Min and Max bound the continuous range that Value can take.
        /// </summary>
        T Min { get; }
        T Max { get; }
    }

    /// <summary>
    /// An IValueProvider that can change value between a list of explicitly given values by setting the AllUsedValues list
    /// This represents the IValueProviderCycle and the IValueProviderToggle UI components
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IToggledValueProvider<T> : IValueProvider<T>
    {
        /// <summary>
        /// Value should be one of these entries.
        /// </summary>
        List<T> AllValues { get; }
    }
}

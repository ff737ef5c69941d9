using System;
using UnityEngine;

namespace Fenralor.Utils
{
    /// <summary>
    /// On a string field: the field holds the GUID of an asset of the given type (see AssetLookupTable).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class GUIDResourceAttribute : PropertyAttribute
    {
        public readonly Type Type;

        public GUIDResourceAttribute(Type type)
        {
            Type = type;
        }
    }

    /// <summary>
    /// On a string field: the field holds the name of a type assignable to the given base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TypeDropdownAttribute : PropertyAttribute
    {
        public readonly Type BaseType;

        public TypeDropdownAttribute(Type baseType, object defaultValue = null)
        {
            BaseType = baseType;
        }
    }

    /// <summary>
    /// On a string field: the field holds the name of a type assignable to every one of the given types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MultiTypeDropdownAttribute : PropertyAttribute
    {
        public readonly Type[] BaseTypes;

        public MultiTypeDropdownAttribute(params Type[] baseTypes)
        {
            BaseTypes = baseTypes;
        }
    }

    /// <summary>
    /// On a field: its value is one of the constants of the given type that holds them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ConstantTagAttribute : PropertyAttribute
    {
        public readonly Type ValueType;
        public readonly Type ConstantsType;

        public ConstantTagAttribute(Type valueType, Type constantsType)
        {
            ValueType = valueType;
            ConstantsType = constantsType;
        }
    }

    /// <summary>
    /// On a MinMaxRange field: the limits its Min and Max may take.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MinMaxRangeAttribute : PropertyAttribute
    {
        public readonly float MinLimit;
        public readonly float MaxLimit;

        public MinMaxRangeAttribute(float minLimit, float maxLimit)
        {
            MinLimit = minLimit;
            MaxLimit = maxLimit;
        }
    }

    [Serializable]
    public struct MinMaxRange
    {
        [SerializeField]
        private float min;
        [SerializeField]
        private float max;

        public float Min { get { return min; } }
        public float Max { get { return max; } }
    }

    /// <summary>
    /// Asks the UI audio to play a sound of the given UIAudioType, after a delay.
    /// </summary>
    public class UIAudioEvent : Events.IEvent
    {
        public readonly string AudioType;
        public readonly float Delay;
        public readonly object Source;

        public UIAudioEvent(string audioType, float delay = 0f, object source = null)
        {
            AudioType = audioType;
            Delay = delay;
            Source = source;
        }
    }
}

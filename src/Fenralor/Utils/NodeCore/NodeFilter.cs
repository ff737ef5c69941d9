using System;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// Where in a graph a node type may be placed.
    /// </summary>
    public enum NodeFilter
    {
        All,
        RootState,
        Transition,
        TransitionWithState,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class FilterAttribute : Attribute
    {
        public readonly NodeFilter[] Filters;

        public FilterAttribute(params NodeFilter[] filters)
        {
            Filters = filters;
        }
    }
}

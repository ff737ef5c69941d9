using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Serialization
{
    // Base interface for any CustomDataDrawer interchangeably, Should never be created or attempted to use.
    public interface ICustomDataDrawer
    {
        /// <summary>
        /// Tags select which drawer handles an entry.
        /// </summary>
        IEnumerable<string> Tags { get; }
        /// <summary>
        /// Returns a bool from drawing the entry.
        /// </summary>
        bool Draw(DataEntry entry);
    }

}

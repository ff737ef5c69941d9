using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenralor.Utils
{
    /// <summary>
    /// Maps the GUID strings that [GUIDResource] fields hold to the asset's Resources path and type
    /// (Resources/AssetLookupTable).
    /// </summary>
    public class AssetLookupTable : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public string guid;
            public string path;
            public string type;
        }

        [SerializeField]
        private List<Entry> entries = new List<Entry>();

        private static AssetLookupTable instance;

        public static AssetLookupTable Instance
        {
            get { return instance ? instance : (instance = Resources.Load<AssetLookupTable>("AssetLookupTable") ?? CreateInstance<AssetLookupTable>()); }
        }

        public string MapGUIDToPath(string guid)
        {
            Entry entry = Find(guid);
            return entry != null ? entry.path : null;
        }

        /// <summary>
        /// The type of the class the GUID stands for; an unknown GUID logs an error when asked to.
        /// </summary>
        public Type MapGUIDToType(string guid, bool logError)
        {
            Entry entry = Find(guid);
            if (entry == null && logError)
            {
                Debug.LogError("No type for GUID '" + guid + "'");
            }
            return entry != null ? entry.type.LoadType() : null;
        }

        private Entry Find(string guid)
        {
            return entries.FirstOrDefault(entry => entry.guid == guid);
        }
    }
}

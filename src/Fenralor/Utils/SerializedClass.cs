/*
 * Holds an object as JSON text plus a type key that AssetLookupTable maps to a runtime Type, so a
 * concrete subtype of T survives Unity serialization and can be rebuilt.
 */
using System;
using Fenralor.Utils;
using UnityEngine;

namespace Fenralor.Utils
{
    [Serializable]
    public class SerializedClass<T> : ISerializedClass
    {
        [SerializeField]
		 private string data;
		 [SerializeField]
		 private string type;
		 [SerializeField]
		 private string identifier;

        public SerializedClass()
        {
            data = "{}";
            type = string.Empty;
            identifier = Guid.NewGuid().ToString();
        }

        public SerializedClass(SerializedClass<T> other)
        {
            data = other.data;
            type = other.type;
            // A copy shares data and type but gets a fresh identifier, so the copy and its source
            // never carry the same one.
            identifier = Guid.NewGuid().ToString();
        }
        
        public string Identifier
        {
            get { return identifier; }
        }

        public Type DataType
        {
            get
            {
                return AssetLookupTable.Instance.MapGUIDToType(type, UnityEngine.Application.isPlaying);
            }
        }

        public T Instantiate()
        {
            // An unresolved or abstract type yields default(T), which is null for reference types,
            // instead of attempting to deserialize.
            if (DataType == null || DataType.IsAbstract)
            {
                return default(T);
            }
            return (T)JsonUtility.FromJson(data, DataType);
        }

        public bool HasData()
        {
            // A freshly constructed instance has an empty type, so it reports no data even though
            // data holds "{}".
            return !(string.IsNullOrEmpty(type));
        }
    }
}

/*
 * Holds arrays of spill and smear prefabs for each ILeaveTrailable type name, and spawns a random
 * one for a given spiller at a position and rotation. Both spawn methods share GetPrefabs and
 * return null when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Services;

namespace Game
{
    public class TrailPrefabsLibrary : ScriptableObject, IService
    {
        [System.Serializable]
        public class TrailPrefabs
        {
            /// <summary>
            /// Stored as a type name string, which GetPrefabs resolves with LoadType on every
            /// lookup.
            /// </summary>
            [TypeDropdown(typeof(ILeaveTrailable))]
            public string Type;
            public GameObject[] SpillPrefabOptions;
            public GameObject[] SmearPrefabOptions;
        }

        [SerializeField]
        private List<TrailPrefabs> trailPrefabs;

        public GameObject InstantiateRandomTrail(ILeaveTrailable spiller, Vector3 position, Quaternion orientation)
        {
            var prefabs = GetPrefabs(spiller);

            if (prefabs != null)
            {
                var prefab = prefabs.SpillPrefabOptions.Random();
                return GameObject.Instantiate(prefab, position, orientation);
            }

            return null;
        }


        public GameObject InstantiateRandomSmear(ILeaveTrailable spiller, Vector3 position, Quaternion orientation)
        {
            var prefabs = GetPrefabs(spiller);

            if (prefabs != null)
            {
                var prefab = prefabs.SmearPrefabOptions.Random();
                return GameObject.Instantiate(prefab, position, orientation);
            }

            return null;
        }


        /// <summary>
        /// A linear search that compares exact runtime types, so a subclass of a listed type finds
        /// no entry; if a type is listed twice, the first entry wins.
        /// </summary>
        private TrailPrefabs GetPrefabs(ILeaveTrailable spiller)
        {
            for (int i = 0; i < trailPrefabs.Count; i++)
            {
                var entryType = trailPrefabs[i].Type.LoadType();
                var spillerType = spiller.GetType();
                if (entryType == spillerType) return trailPrefabs[i];
            }

            return null;
        }
    }
}

/*
 * Holds configurable tables that map a surface type, and for objects also an impactor type, to
 * effect prefabs chosen by layer, and spawns the matching prefab at an impact position. The player
 * overload scans the player entries by surface only. The object overload also requires the entry's
 * impactor type name to match the given type. For each matching entry, the first prefab whose
 * layer mask contains the layer is spawned and then destroyed after 10 seconds.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class SurfaceImpactEffectLibrary : ScriptableObject, IService
    {
        /// <summary>
        /// Pairs a layer mask with an effect prefab resource, which is loaded on first access and
        /// then kept.
        /// </summary>
        [Serializable]
        public struct ImpactSizeReference
        {
            public LayerMask Layer;
            [GUIDResource(typeof(GameObject))] public string Effect;
            private GameObject effectPrefab;

            public GameObject EffectPrefab 
            {
                get
                {
                    if (effectPrefab == null)
                    {
                        effectPrefab = Effect.Load<GameObject>();
                    }
                    return effectPrefab;
                }
            }
        }

        [Serializable]
        public struct ObjectImpactEffects
        {
            /// <summary>
            /// Stored as a type name and matched with IsOfType against the impactor's runtime type.
            /// </summary>
            [MultiTypeDropdown(typeof(IPushable), typeof(IPullable))] public string Impactor;
            public SurfaceIdentifiers SurfaceType;
            public List<ImpactSizeReference> ImpactEffects;
        }

        [Serializable]
        public struct PlayerImpactEffects
        {
            public SurfaceIdentifiers SurfaceType;
            public List<ImpactSizeReference> ImpactEffects;
        }

        [SerializeField] private List<PlayerImpactEffects> playerImpactEffects;
        [SerializeField] private List<ObjectImpactEffects> objectImpactEffects;

        public void InstantiateEffect(Vector3 position, int layer, SurfaceIdentifiers surface, Type impactor)
        {
            // Every matching entry spawns its own effect, so two entries for the same impactor and
            // surface produce two effects at once.
            for (int i = 0; i < objectImpactEffects.Count; i++)
            {
                var effect = objectImpactEffects[i];
                if (effect.Impactor.IsOfType(impactor))
                {
                    if (effect.SurfaceType == surface)
                    {
                        var prefab = GetImpactEffect(objectImpactEffects[i].ImpactEffects, layer);
                        if (prefab != null)
                        {
                            var go = GameObject.Instantiate(prefab);
                            go.transform.position = position;
                            // The delayed Destroy removes the instance after 10 seconds, whatever
                            // the length of the effect itself.
                            GameObject.Destroy(go, 10f);
                        }
                    }
                }
            }
        }

        public void InstantiateEffect(Vector3 position, int layer, SurfaceIdentifiers surface)
        {
            for (int i = 0; i < playerImpactEffects.Count; i++)
            {
                var effect = playerImpactEffects[i];
                if (effect.SurfaceType == surface)
                {
                    // The same layer lookup as the object overload, but no impactor type is
                    // checked.
                    var prefab = GetImpactEffect(playerImpactEffects[i].ImpactEffects, layer);
                    if (prefab != null)
                    {
                        var go = GameObject.Instantiate(prefab);
                        go.transform.position = position;
                        GameObject.Destroy(go, 10f);
                    }
                }
            }
        }

        private GameObject GetImpactEffect(List<ImpactSizeReference> impactEffects, int layer)
        {
            for (int i = 0; i < impactEffects.Count; i++)
            {
                var impactSize = impactEffects[i];
                // The first entry whose mask contains the layer wins, so list order matters when
                // masks overlap; returning null means no effect is spawned.
                if (impactSize.Layer.Contains(layer))
                {
                    return impactEffects[i].EffectPrefab;
                }
            }
            return null;
        }
    }
}

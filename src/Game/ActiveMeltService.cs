/*
 * Loads three effect prefabs from Resources at construction, logging an error for each one that is
 * missing, and exposes them through properties. Instantiate spawns an object only when it is given
 * one of those three loaded prefabs; it rejects null or any other object with a logged error, so
 * callers pass one of the properties back in.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class ActiveMeltService : IService
    {
        private readonly GameObject snowMeltPrefab;
        private readonly GameObject iceMeltPrefab;
        private readonly GameObject lanternExplodePrefab;

        public GameObject SnowMeltPrefab
        {
            get { return snowMeltPrefab; }
        }

        public GameObject IceMeltPrefab
        {
            get { return iceMeltPrefab; }
        }

        public GameObject LanternExplodePrefab
        {
            get { return lanternExplodePrefab; }
        }

        public ActiveMeltService()
        {
            snowMeltPrefab = Resources.Load<GameObject>("Exploding_Snow");
            iceMeltPrefab = Resources.Load<GameObject>("Exploding_Ice");
            lanternExplodePrefab = Resources.Load<GameObject>("Exploding_Lantern");

            // A missing prefab only logs an error; the field stays null and the service is still
            // built.
            if (snowMeltPrefab == null)
            {
                Debug.LogError("\"Exploding_Snow\" does not exist.");
            }

            if (iceMeltPrefab == null)
            {
                Debug.LogError("\"Exploding_Ice\" does not exist.");
            }

            if (lanternExplodePrefab == null)
            {
                Debug.LogError("\"Exploding_Lantern\" does not exist.");
            }
        }

        public void Instantiate(GameObject gameObject, Vector3 position, Quaternion rotation)
        {
            if (gameObject == null)
            {
                Debug.LogError("Desired gameObject to instantiate is null");
                return;
            }

            // The argument is compared against the three loaded assets, so any other object, such
            // as an instance made from one of them, is rejected.
            if (gameObject != snowMeltPrefab && gameObject != iceMeltPrefab && gameObject != lanternExplodePrefab)
            {
                Debug.LogError("Desired gameObject to instantiate is not local");
                return;
            }

            // The new object is neither returned nor parented.
            UnityEngine.Object.Instantiate(gameObject, position, rotation);

        }
    }
}

/*
 * Maps emission IDs to prefabs in a serialized asset and spawns the prefab for a requested ID at a
 * given position and rotation.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{

	public class EmissionPrefabLibrary : ScriptableObject, IService
	{
		[System.Serializable]
		public class EmissionPrefabs
		{
			public EmissionID ID;
			public GameObject Prefab;
		}

		[SerializeField] private EmissionPrefabs[] emissionPrefabs;

		/// <summary>
		/// Entries are scanned in order, so the first matching ID wins. With no match nothing is
		/// spawned and null is returned.
		/// </summary>
		public GameObject InstantiateEmissionPrefab(EmissionID id, Vector3 position, Quaternion rotation)
		{
			for (int i = 0; i < emissionPrefabs.Length; i++)
			{
				if (emissionPrefabs[i].ID == id)
				{
					return Instantiate(emissionPrefabs[i].Prefab, position, rotation);
				}
			}
			return null;
		}
	}
}

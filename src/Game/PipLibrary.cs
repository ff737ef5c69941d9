/*
 * Asset that maps puzzle-element types to pip prefabs, grouped into location lists. GetPip scans
 * the groups and their entries in order. It instantiates a fresh copy of the first prefab whose
 * surfaceType resolves to exactly the element's runtime type, and returns null when none does.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class PipLibrary : ScriptableObject, IService
	{
		[Serializable]
		public class PipVisualization
		{
			[TypeDropdown(typeof (ISurfaceIdentifiable))]
			public string surfaceType;
			[GUIDResource(typeof (GameObject))]
			public string pipVisual;

			private GameObject pipPrefab;

			public GameObject PipPrefab {
				get {
					// The prefab is loaded on first access and cached in a non-serialized field,
					// so later calls reuse it.
					if (pipPrefab == null)
					{
						pipPrefab = pipVisual.Load<GameObject>();
					}

					return pipPrefab;
				}
			}
		}

		[Serializable]
		public class LocationalPip
		{
			public List<PipVisualization> pipVisualizations;
		}

		[SerializeField]
		private List<LocationalPip> pips;

		public GameObject GetPip(PuzzleElement puzzleElement)
		{
			for (int i = 0; i < pips.Count; i++)
			{
				Type targetType = puzzleElement.GetType();
				for (int j = 0; j < pips[i].pipVisualizations.Count; j++)
				{
					PipVisualization pipVisualization = pips[i].pipVisualizations[j];
					Type puzzleElementType = pipVisualization.surfaceType.LoadType();
					// Exact Type equality is used, so a subclass of a listed type does not match.
					if (targetType == puzzleElementType)
					{
						return Instantiate(pipVisualization.PipPrefab);
					}
				}
			}

			return null;
		}
	}
}

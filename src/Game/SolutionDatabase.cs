/*
 * Looks up hint solutions by mission chapter, then by mission and objective identifiers, from a
 * serialized list of per-chapter AreaSolutionDatabase assets. Both public lookups go through
 * GetDatabase, which returns the first area database whose chapter matches, or null.
 * GetSolutionFor passes that null on as its result.
 */
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class SolutionDatabase: ScriptableObject, IService
	{
		[SerializeField]
		private List<AreaSolutionDatabase> areaSolutions;

		public List<HintEntry> GetSolutionFor(MissionChapter missionChapter, string missionIdentifier, string objectiveIdentifier)
		{
			// A chapter with no solutions has none for any of its missions.
			var db = GetDatabase(missionChapter);
			return db == null ? null : db.GetSolutionFor(missionIdentifier, objectiveIdentifier);
		}

		public Dictionary<string, List<HintEntry>> AllSolutionFor(MissionChapter missionChapter, string missionIdentifier)
		{
			var db = GetDatabase(missionChapter);
			return db.AllSolutionFor(missionIdentifier);
		}

		private AreaSolutionDatabase GetDatabase(MissionChapter missionChapter)
		{
			// First match wins, so a chapter listed twice uses only its earlier database.
			for(int i = 0; i < areaSolutions.Count; i ++)
			{
				if(areaSolutions[i].MissionChapter == missionChapter)
				{
					return areaSolutions[i];
				}
			}
			return null;
		}
	}
}

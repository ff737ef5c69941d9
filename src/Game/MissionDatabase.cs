using System;
using System.Collections.Generic;
using Fenralor.Utils.Audio;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;
using Game;
using UnityEngine;

/// <summary>
/// Every mission of the game in play order, chapter after chapter (Resources/MissionDatabase).
/// </summary>
public class MissionDatabase : ScriptableObject, IService, IMissionDatabase
{
	/// <summary>
	/// Serializable so each mission stores its flags inside the database asset.
	/// </summary>
	[Serializable]
	public class MissionSpecification
	{
		[SerializeField] private bool partOfTutorial;
		[SerializeField] private bool appReviewPrompt;

		public bool PartOfTutorial { get { return partOfTutorial; } }
		public bool AppReviewPrompt { get { return appReviewPrompt; } }
	}

	/// <summary>
	/// A mission: its scenes (MissionComponents, the first loaded alone and the rest added to it),
	/// chapter, tracks and objectives.
	/// </summary>
	[Serializable]
	public class MissionData : IMissionData
	{
		[SerializeField] private string missionIdentifier;
		[SerializeField] private string missionName;
		[SerializeField] private MissionChapter chapter;
		[SerializeField] private List<string> missionComponents;
		[SerializeField] private AudioAsset music;
		[SerializeField] private AudioAsset ambience;
		[SerializeField] private float assetsFadeDuration;
		[SerializeField] private MissionSpecification specification;
		[SerializeField] private List<ObjectiveSpecification> objectives;

		public string MissionIdentifier { get { return missionIdentifier; } }
		public string MissionName { get { return missionName; } }
		public MissionChapter Chapter { get { return chapter; } }
		public List<string> MissionComponents { get { return missionComponents; } }
		public AudioAsset Music { get { return music; } }
		public AudioAsset Ambience { get { return ambience; } }
		public float AssetsFadeDuration { get { return assetsFadeDuration; } }
		public MissionSpecification Specification { get { return specification; } }
		public List<ObjectiveSpecification> Objectives { get { return objectives; } }
	}

	[SerializeField] private List<MissionData> missions;
	[SerializeField] private int minDaysBetweenReviewPopups;
	[SerializeField] private float minSecondsPlayedInSessionForReviewPopup;

	public int MinDaysBetweenReviewPopups { get { return minDaysBetweenReviewPopups; } }
	public float MinSecondsPlayedInSessionForReviewPopup { get { return minSecondsPlayedInSessionForReviewPopup; } }

	/// <summary>
	/// Builds a new list on every call; the cast is needed because List&lt;T&gt; is not covariant.
	/// </summary>
	public List<IMissionData> Missions { get { return missions.ConvertAll(m => (IMissionData)m); } }

	public List<MissionData> GetMissions()
	{
		// Returns the serialized list itself, so changes to it change the database's missions.
		return missions;
	}

	public List<MissionData> GetMissions(MissionChapter chapter)
	{
		// A new list in play order; it is empty when the chapter has no mission.
		return missions.FindAll(m => m.Chapter == chapter);
	}

	/// <summary>
	/// Null for an identifier no mission has.
	/// </summary>
	public MissionData GetMission(string missionIdentifier)
	{
		// Exact, case-sensitive match. With duplicate identifiers, the earliest mission wins.
		return missions.Find(m => m.MissionIdentifier == missionIdentifier);
	}
}

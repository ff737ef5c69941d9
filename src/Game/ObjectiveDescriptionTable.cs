/*
 * Maps objective types to their presentation data: icon prefabs, a HUD sprite, and keys for short
 * and full descriptions, with per-chapter overrides. The table asset holds an array of
 * ObjectiveDescription entries. A lookup takes an Objective or its full type name and scans for
 * the first entry whose stored type resolves to that same full name. It returns null when none
 * matches. The entry's getters then scan its chapter overrides for the first one with the
 * requested chapter, and fall back to the entry's default value when none is found.
 */
using System;
using Fenralor.Utils;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// One chapter's replacement icon and description keys. A match on Chapter supplies all three
	/// values together, with no per-field fallback to the entry's defaults.
	/// </summary>
	[Serializable]
	public struct ChapterElements
	{
		[SerializeField]
		private MissionChapter chapter;

		[SerializeField]
		private Sprite icon;

		[SerializeField]
		private string descriptionKey;

		[SerializeField]
		private string fullDescriptionKey;

		public MissionChapter Chapter { get { return this.chapter; } }
		public Sprite Icon { get { return this.icon; } }
		public string DescriptionKey { get { return this.descriptionKey; } }
		public string FullDescriptionKey { get { return this.fullDescriptionKey; } }
	}

	[Serializable]
	public class ObjectiveDescription
	{
		[Header("Prefabs")]
		[TypeDropdown(typeof(Objective))]
		[SerializeField]
		private string typeName;

		[SerializeField]
		private string descriptionKey;

		[SerializeField]
		private GameObject iconPrefab;

		[SerializeField]
		private GameObject iconWithTextPrefab;
		
		[Header("Better Way")]
		[SerializeField]
		private Sprite HUDIcon;

		[SerializeField]
		private string HUDDescriptionKey;

		[SerializeField]
		private string fullDescriptionKey;

		[SerializeField]
		private ChapterElements[] chapterOverrides;

		/// <summary>
		/// Runs the stored name through LoadType on every read and returns the full name.
		/// GetObjectiveSettings compares it with Objective.GetType().FullName, so both sides must
		/// use the same naming.
		/// </summary>
		public string TypeName { get { return typeName.LoadType().FullName; } }
		public string DescriptionKey { get { return descriptionKey; } set { descriptionKey = value; } }
		public string FullDescriptionKey { get { return fullDescriptionKey; } set { fullDescriptionKey = value; } }
		public GameObject IconPrefab { get { return iconPrefab; } }
		public GameObject IconWithTextPrefab { get { return iconWithTextPrefab; } }

		public Sprite GetHUDIcon(MissionChapter chapter)
		{
			// Example: with overrides for Afghanistan and Orlando, asking for ISS matches neither
			// and returns the default HUDIcon. If a chapter is listed twice, only its first
			// override is ever used.
			for(int i = 0; i < chapterOverrides.Length; i++)
			{
				var over = chapterOverrides[i];
				if(over.Chapter == chapter)
				{
					return over.Icon;
				}
			}
			return this.HUDIcon;
		}

		public string GetHUDDescription(MissionChapter chapter)
		{
			for(int i = 0; i < chapterOverrides.Length; i++)
			{
				var over = chapterOverrides[i];
				if(over.Chapter == chapter)
				{
					return over.DescriptionKey;
				}
			}
			return this.HUDDescriptionKey;
		}

		public string GetFullDescription(MissionChapter chapter)
		{
			for(int i = 0; i < chapterOverrides.Length; i++)
			{
				var over = chapterOverrides[i];
				if(over.Chapter == chapter)
				{
					return over.FullDescriptionKey;
				}
			}

			// Falls back through the FullDescriptionKey property, which reads the same
			// fullDescriptionKey field.
			return this.FullDescriptionKey;
		}
	}

	public class ObjectiveDescriptionTable: ScriptableObject, IService
	{
		public enum ObjectiveTileType
		{
			IconWithText,
			HUD,
		}

		[SerializeField]
		private ObjectiveDescription[] objectiveSettings;

		public GameObject GetIconPrefab(Objective o)
		{
			var osettings = GetObjectiveSettings(o);
			if(osettings == null)
				return null;
			return osettings.IconPrefab;
		}

		public GameObject GetIconWithTextPrefab(Objective o)
		{
			var osettings = GetObjectiveSettings(o);
			if(osettings == null)
				return null;

			return osettings.IconWithTextPrefab;
		}

		public Sprite GetHUDIcon(Objective o, MissionChapter chapter)
		{
			return GetHUDIcon(o.GetType().FullName, chapter);
		}

		public Sprite GetHUDIcon(string objectiveName, MissionChapter chapter)
		{
			var osettings = GetObjectiveSettings(objectiveName);
			if(osettings == null)
				return null;

			return osettings.GetHUDIcon(chapter);
		}

		public string GetHUDDescription(Objective o, MissionChapter chapter)
		{
			return GetHUDDescription(o.GetType().FullName, chapter);
		}

		public string GetHUDDescription(string objectiveName, MissionChapter chapter)
		{
			var osettings = GetObjectiveSettings(objectiveName);
			if(osettings == null)
				return null;
			
			return osettings.GetHUDDescription(chapter);
		}

		public string GetFullDescription(Objective o, MissionChapter chapter)
		{
			return GetFullDescription(o.GetType().FullName, chapter);
		}

		public string GetFullDescription(string objectiveName, MissionChapter chapter)
		{
			var osettings = GetObjectiveSettings(objectiveName);
			if(osettings == null)
				return null;
			
			return osettings.GetFullDescription(chapter);
		}

		/// <summary>
		/// Linear scan that calls LoadType once per entry until a match. The first matching entry
		/// wins, so a type listed twice uses only its earlier entry.
		/// </summary>
		private ObjectiveDescription GetObjectiveSettings(string objectiveName)
		{
			foreach (var description in this.objectiveSettings)
			{
				if (description.TypeName == objectiveName)
				{
					return description;
				}
			}
			return null;
		}
		
		private ObjectiveDescription GetObjectiveSettings(Objective o)
		{
			var entry = o.GetType().FullName;
			return GetObjectiveSettings(entry);
		}
	}
}

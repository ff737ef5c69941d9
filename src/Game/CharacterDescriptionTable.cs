using System;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// The character and place of a chapter, as localisation keys and plain texts.
	/// </summary>
	[Serializable]
	public class CharacterDescription
	{
		[SerializeField] private MissionChapter chapter;
		[SerializeField] private string chapterKey;
		[SerializeField] private string firstNameKey;
		[SerializeField] private string surnameKey;
		[SerializeField] private string functionKey;
		[SerializeField] private string locationKey;
		[SerializeField] private string objectiveKey;
		[SerializeField] private string earthLabelKey;
		[SerializeField] private string geoLocation;
		[SerializeField] private string timeZone;

		public MissionChapter Chapter { get { return chapter; } }
		public string ChapterKey { get { return chapterKey; } }
		public string FirstNameKey { get { return firstNameKey; } }
		public string SurnameKey { get { return surnameKey; } }
		public string FunctionKey { get { return functionKey; } }
		public string LocationKey { get { return locationKey; } }
		public string ObjectiveKey { get { return objectiveKey; } }
		public string EarthLabelKey { get { return earthLabelKey; } }
		public string GeoLocation { get { return geoLocation; } }
		public string TimeZone { get { return timeZone; } }
	}

	/// <summary>
	/// One character description per chapter (Resources/CharacterDescriptionTable).
	/// </summary>
	public class CharacterDescriptionTable : ScriptableObject, IService
	{
		[SerializeField]
		private CharacterDescription[] descriptions;

		/// <summary>
		/// Null for a chapter with no description.
		/// </summary>
		public CharacterDescription GetCharacterDescription(MissionChapter chapter)
		{
			return Array.Find(descriptions, d => d.Chapter == chapter);
		}
	}
}

using Fenralor.Utils.Services;
using UnityEngine;

namespace Config
{
	/// <summary>
	/// Hands out the game's configuration assets, each kept in Resources under its type's name
	/// (e.g. Resources/ConfigDataSaveGame).
	/// </summary>
	public class Configuration : IService
	{
		public T GetConfigurationData<T>() where T : ScriptableObject
		{
			return Resources.Load<T>(typeof(T).Name);
		}
	}

	/// <summary>
	/// Save-game settings: the key the local save file's hash is made with.
	/// </summary>
	public class ConfigDataSaveGame : ScriptableObject
	{
		[SerializeField]
		private string dataHashKey;

		public string DataHashKey { get { return dataHashKey; } }
	}
}

namespace Fenralor.Utils.Actors
{
	/// <summary>
	/// This interface allows data to be exposed from actors without explicitly specifying this data in the actor-configuration-script
	/// 
	/// This means the configuration of an actor can be changed by editing the prefab in the editor instead of changing all variables separately from code
	/// </summary>
    public interface IActorConfiguration
	{
		/// <summary>
		/// Returns defaultValue when the key is not configured; the bool default is false.
		/// </summary>
		bool GetBool(string key, bool defaultValue = false);
		/// <summary>
		/// The default for an unconfigured string key is the empty string.
		/// </summary>
		string GetString(string key, string defaultValue = "");
	}
}

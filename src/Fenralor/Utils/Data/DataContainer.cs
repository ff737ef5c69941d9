using System.Collections.Generic;

namespace Fenralor.Utils.Data
{
	/// <summary>
	/// Something that can be written into a DataContainer (see IUser.Save).
	/// </summary>
	public interface IDataContainer
	{
	}

	/// <summary>
	/// Keyed values of the kinds in DataContainerDataType: strings, bools, numbers (kept as double),
	/// nested containers and arrays of containers. A missing key or a value of another kind gives the
	/// default.
	/// </summary>
	public class DataContainer : IDataContainer
	{
		internal Dictionary<string, object> values = new Dictionary<string, object>();

		public bool GetBool(string key, bool defaultValue = false) { return Get(key, defaultValue); }
		public int GetInt(string key, int defaultValue = 0) { return (int)Get(key, (double)defaultValue); }
		public string GetString(string key, string defaultValue = null) { return Get(key, defaultValue); }
		public DataContainer[] GetDataContainerArray(string key) { return Get<DataContainer[]>(key, null); }

		public void Set(string key, bool value) { values[key] = value; }
		public void Set(string key, int value) { values[key] = (double)value; }
		public void Set(string key, string value) { values[key] = value; }
		public void Set(string key, DataContainer[] value) { values[key] = value; }

		private T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}

	/// <summary>
	/// A named container: the unit LocalDataManager keeps and saves, one per identifier.
	/// </summary>
	public class DataPacket : DataContainer
	{
		public string Identifier { get; private set; }

		public DataPacket(string identifier, DataContainer container)
		{
			Identifier = identifier;
			if (container != null)
			{
				values = container.values;
			}
		}
	}
}

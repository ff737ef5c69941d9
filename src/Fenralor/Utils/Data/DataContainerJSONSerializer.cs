/*
 * Turns a DataContainer's values dictionary into a JsonObject and back, recursing into container
 * arrays. Serialize writes only the packet's values, not its identifier. Deserialize returns a
 * plain DataContainer, so a caller that needs a name must wrap it in a DataPacket again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Fenralor.Utils.Data
{
	/// <summary>
	/// Plain JSON for containers: bools, numbers and strings as they are, containers as objects, and
	/// container arrays as arrays of objects.
	/// </summary>
	public static class DataContainerJSONSerializer
	{
		public static string Serialize(DataPacket dataPacket)
		{
			return ToJson(dataPacket).ToJsonString();
		}

		public static DataContainer Deserialize(string json)
		{
			return FromJson(JsonNode.Parse(json).AsObject());
		}

		internal static JsonObject ToJson(DataContainer container)
		{
			var json = new JsonObject();
			foreach (KeyValuePair<string, object> pair in container.values)
			{
				var array = pair.Value as DataContainer[];
				// Arrays are tested first because every value is held as an object; each element
				// becomes its own nested JSON object.
				if (array != null) json[pair.Key] = new JsonArray(array.Select(c => (JsonNode)ToJson(c)).ToArray());
				else if (pair.Value is bool) json[pair.Key] = (bool)pair.Value;
				else if (pair.Value is double) json[pair.Key] = (double)pair.Value;
				else json[pair.Key] = (string)pair.Value;
			}
			return json;
		}

		internal static DataContainer FromJson(JsonObject json)
		{
			var container = new DataContainer();
			foreach (KeyValuePair<string, JsonNode> pair in json)
			{
				if (pair.Value is JsonArray)
				{
					container.values[pair.Key] = pair.Value.AsArray().Select(n => FromJson(n.AsObject())).ToArray();
					continue;
				}
				JsonValue value = pair.Value.AsValue();
				bool flag;
				double number;
				string text;
				// Bool is tried before double so that true and false stay bools. An int stored by
				// Set(int) is already a double, so 3 is written as a number, read back as 3.0, and
				// GetInt casts it to 3 again.
				if (value.TryGetValue(out flag)) container.values[pair.Key] = flag;
				else if (value.TryGetValue(out number)) container.values[pair.Key] = number;
				else if (value.TryGetValue(out text)) container.values[pair.Key] = text;
			}
			return container;
		}
	}
}

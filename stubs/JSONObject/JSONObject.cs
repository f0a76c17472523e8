// Stand-in for the JSONObject plug-in: real JSON, handed on to System.Text.Json.Nodes.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Handed-on System.Text.Json errors pass straight through: JsonNode.Parse throws on malformed
/// text.
/// </summary>
public class JSONObject {
	static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	readonly JsonNode node;

	public JSONObject() {
		node = new JsonObject();
	}

	public JSONObject(string str) {
		node = JsonNode.Parse(str);
	}

	JSONObject(JsonNode node) {
		this.node = node;
	}

	// The names of the object's fields, in order (empty when this is not an object).
	public List<string> keys {
		get {
			List<string> names = new List<string>();
			JsonObject o = node as JsonObject;
			if (o != null) {
				foreach (KeyValuePair<string, JsonNode> pair in o) names.Add(pair.Key);
			}
			return names;
		}
	}

	public bool HasField(string name) {
		JsonObject o = node as JsonObject;
		return o != null && o.ContainsKey(name);
	}

	/// <summary>
	/// Replaces any field of the same name, as SetField does, where the real plug-in appends a
	/// second field with that name. On a value that is not a JSON object the cast throws, while the
	/// real plug-in first turns it into an object.
	/// </summary>
	public void AddField(string name, string val) {
		((JsonObject)node)[name] = val;
	}

	public void AddField(string name, int val) {
		((JsonObject)node)[name] = val;
	}

	public void SetField(string name, string val) {
		AddField(name, val);
	}

	public void SetField(string name, int val) {
		AddField(name, val);
	}

	public JSONObject GetField(string name) {
		JsonObject o = node as JsonObject;
		JsonNode value;
		if (o == null || !o.TryGetPropertyValue(name, out value)) return null;
		return new JSONObject(value);
	}

	public override string ToString() {
		return node == null ? "null" : node.ToJsonString(writeOptions);
	}
}

// Stand-in for LitJson over System.Text.Json: JsonMapper.ToObject gives a JsonData tree. An object's members are
// reachable by name and by position (the game reads a reply's status as json[0]); ToString gives a value's text.
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        readonly List<KeyValuePair<string, JsonData>> members;
        readonly List<JsonData> items;
        readonly string value;

        JsonData(string value) { this.value = value; }
        JsonData(List<KeyValuePair<string, JsonData>> members) { this.members = members; }
        JsonData(List<JsonData> items) { this.items = items; }

        internal static JsonData From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    List<KeyValuePair<string, JsonData>> members = new List<KeyValuePair<string, JsonData>>();
                    foreach (JsonProperty p in e.EnumerateObject()) members.Add(new KeyValuePair<string, JsonData>(p.Name, From(p.Value)));
                    return new JsonData(members);
                case JsonValueKind.Array:
                    List<JsonData> items = new List<JsonData>();
                    foreach (JsonElement i in e.EnumerateArray()) items.Add(From(i));
                    return new JsonData(items);
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return new JsonData(e.GetString());
                case JsonValueKind.True: return new JsonData("True");
                case JsonValueKind.False: return new JsonData("False");
                default: return new JsonData(e.GetRawText());
            }
        }

        /// <summary>A member by name; a missing one throws KeyNotFoundException, as in LitJson.</summary>
        public JsonData this[string prop_name]
        {
            get
            {
                foreach (KeyValuePair<string, JsonData> m in members)
                    if (m.Key == prop_name) return m.Value;
                throw new KeyNotFoundException(prop_name);
            }
        }

        /// <summary>An array item, or an object's member by position.</summary>
        public JsonData this[int index] { get { return items != null ? items[index] : members[index].Value; } }

        public int Count { get { return items != null ? items.Count : members != null ? members.Count : 0; } }

        public override string ToString()
        {
            return value ?? (items != null ? "JsonData array" : "JsonData object");
        }
    }

    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return JsonData.From(doc.RootElement);
        }
    }
}

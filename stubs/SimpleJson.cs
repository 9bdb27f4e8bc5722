// Stand-in for the SimpleJson library (not served by the registry): JsonObject, JsonArray and the
// getters the scripts call; parsing and writing are handed to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        public string GetString(string key) => TryGetValue(key, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
        public int GetInt(string key) => Convert.ToInt32(this[key], CultureInfo.InvariantCulture);
        public bool GetBoolean(string key) => Convert.ToBoolean(this[key], CultureInfo.InvariantCulture);
        public JsonObject GetJsonObject(string key) => this[key] as JsonObject;
        public JsonArray GetJsonArray(string key) => this[key] as JsonArray;
        public override string ToString() => JsonSerializer.Serialize<object>(this, JsonObject.Options);
    }

    public class JsonArray : List<object> { }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json) => Convert(JsonDocument.Parse(json).RootElement);

        /// <summary>
        /// Only casts the parsed value, so T must be JsonObject, JsonArray or the exact boxed type,
        /// such as long or string. The library's generic form maps JSON onto other types.
        /// </summary>
        public static T DeserializeObject<T>(string json) => (T)DeserializeObject(json);

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonArray();
                    foreach (var x in e.EnumerateArray()) a.Add(Convert(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

// Stand-in for the JSON parser of Stan's Assets (SA.Data.Json), not that library: hands on to
// System.Text.Json and gives objects as Dictionary<string, object> and arrays as List<object>,
// as the callers cast them; numbers come as long or double.
using System.Collections.Generic;
using System.Text.Json;

namespace SA.Data.Json
{
    public static class Parser
    {
        public static object Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

// Stand-in for the MiniJson script (global MiniJson class, a small JSON reader), written from the
// game's calls. The work is handed to System.Text.Json: objects come back as
// Dictionary<string, object>, arrays as List<object>, then string, double, bool or null.
using System.Collections.Generic;
using System.Text.Json;

public class MiniJson
{
    /// <summary>The value of a JSON text; null when the text is null or not JSON.</summary>
    public static object JsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            using (var doc = JsonDocument.Parse(json))
            {
                return Convert(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (var p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}

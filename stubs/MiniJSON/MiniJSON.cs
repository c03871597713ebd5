// Stand-in for the MiniJSON helper class (global namespace) that MiniJsonExtensions calls:
// jsonEncode turns Hashtables, dictionaries, lists, strings, numbers, booleans and null into JSON text;
// jsonDecode turns JSON text into Hashtable / ArrayList / double / string / bool / null (null when the
// text is not JSON). Both are handed on to Newtonsoft.Json.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MiniJSON
{
    public static string jsonEncode(object json)
    {
        return JsonConvert.SerializeObject(json, Formatting.None);
    }

    public static object jsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                JToken root = JToken.ReadFrom(reader);
                while (reader.Read())
                    if (reader.TokenType != JsonToken.Comment) return null;
                return Convert(root);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JToken t)
    {
        switch (t.Type)
        {
            case JTokenType.Object:
                var table = new Hashtable();
                foreach (JProperty p in ((JObject)t).Properties()) table[p.Name] = Convert(p.Value);
                return table;
            case JTokenType.Array:
                var list = new ArrayList();
                foreach (JToken e in (JArray)t) list.Add(Convert(e));
                return list;
            case JTokenType.Integer:
            case JTokenType.Float:
                return (double)t;
            case JTokenType.Boolean:
                return (bool)t;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return (string)t;
        }
    }
}

// Stand-in for the SimpleJSON library (namespace SimpleJSON): JSON.Parse and the JSONNode tree that
// LoadDynamicData and Shop read. Parsing is handed on to Newtonsoft.Json; the nodes keep the parsed values.
// A missing key (or a JSON null) gives a node that compares equal to null and whose Value is "".
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text into a node tree; empty text gives null, malformed text throws.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
            {
                JToken root = JToken.ReadFrom(reader);
                while (reader.Read())
                    if (reader.TokenType != JsonToken.Comment) throw new JsonReaderException("JSON Parse: unexpected text after the value");
                return JSONNode.From(root);
            }
        }
    }

    public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {
        /// <summary>
        /// Get-only here, as are the other indexers and Value: real SimpleJSON also lets a node or
        /// string be assigned through them and has Add and Remove, none of which this stub offers.
        /// </summary>
        public virtual JSONNode this[string aKey] { get { return new JSONMissing(); } }
        public virtual JSONNode this[int aIndex] { get { return new JSONMissing(); } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }

        /// <summary>
        /// AsInt is the only typed getter here and it cannot be set; real SimpleJSON also has
        /// settable AsInt, AsFloat, AsDouble and AsBool.
        /// </summary>
        public int AsInt
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
            }
        }

        public override string ToString() { return ""; }

        public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { yield break; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal virtual bool IsNullLike { get { return false; } }

        static bool NullLike(object o) { return ReferenceEquals(o, null) || (o is JSONNode n && n.IsNullLike); }
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool an = NullLike(a), bn = NullLike(b);
            if (an || bn) return an && bn;
            return false;
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal static JSONNode From(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var c = new JSONClass();
                    foreach (JProperty p in ((JObject)t).Properties()) c.items[p.Name] = From(p.Value);
                    return c;
                case JTokenType.Array:
                    var a = new JSONArray();
                    foreach (JToken e in (JArray)t) a.items.Add(From(e));
                    return a;
                case JTokenType.String:
                    return new JSONData((string)t, true);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return new JSONMissing(true);
                case JTokenType.Boolean:
                    return new JSONData((bool)t ? "true" : "false", false);
                default:
                    return new JSONData(t.ToString(Formatting.None), false);
            }
        }
    }

    public class JSONClass : JSONNode
    {
        internal readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { JSONNode n; return items.TryGetValue(aKey, out n) ? n : new JSONMissing(); }
        }
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items.GetAt(aIndex).Value : new JSONMissing(); }
        }
        public override int Count { get { return items.Count; } }

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (var kv in items) yield return kv;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            bool first = true;
            foreach (var kv in items)
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(JsonConvert.ToString(kv.Key)).Append(':').Append(kv.Value.ToString());
            }
            return sb.Append('}').ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONMissing(); }
        }
        public override int Count { get { return items.Count; } }

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (JSONNode n in items) yield return new KeyValuePair<string, JSONNode>(string.Empty, n);
        }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(items[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }

    /// <summary>A string, number or boolean value.</summary>
    public class JSONData : JSONNode
    {
        readonly string value;
        readonly bool isString;

        internal JSONData(string aData, bool quoted) { value = aData ?? ""; isString = quoted; }

        public override string Value { get { return value; } }
        public override string ToString() { return isString ? JsonConvert.ToString(value) : value; }
    }

    /// <summary>What a missing key, an index out of range or a JSON null gives: equal to null, Value "".</summary>
    sealed class JSONMissing : JSONNode
    {
        readonly bool jsonNull;
        public JSONMissing(bool isJsonNull = false) { jsonNull = isJsonNull; }
        internal override bool IsNullLike { get { return true; } }
        public override string ToString() { return jsonNull ? "null" : ""; }
    }
}

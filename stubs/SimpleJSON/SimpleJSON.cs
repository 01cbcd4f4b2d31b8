// Stand-in for SimpleJSON: JSON.Parse into nodes read by key or index, with Value, AsInt,
// AsFloat, AsBool and Count; a missing key or index gives an empty node that equals null.
// ToString writes the node back as JSON. The parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;
        readonly bool missing;

        internal JSONNode(JsonNode node, bool missing) { this.node = node; this.missing = missing; }

        public JSONNode this[string key]
        {
            get
            {
                JsonObject o = node as JsonObject;
                return o != null && o.TryGetPropertyValue(key, out JsonNode v) ? new JSONNode(v, false) : new JSONNode(null, true);
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                JsonArray a = node as JsonArray;
                if (a != null && index >= 0 && index < a.Count) return new JSONNode(a[index], false);
                JsonObject o = node as JsonObject;
                if (o != null && index >= 0 && index < o.Count) return new JSONNode(o.ElementAt(index).Value, false);
                return new JSONNode(null, true);
            }
        }

        public int Count { get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; } }

        public string Value
        {
            get
            {
                if (node is JsonValue v)
                {
                    if (v.TryGetValue(out string s)) return s;
                    return v.ToJsonString();
                }
                return missing || node == null ? string.Empty : node.ToJsonString();
            }
        }

        public int AsInt
        {
            get
            {
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
            }
        }

        public float AsFloat { get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f; } }

        public bool AsBool { get { return bool.TryParse(Value, out bool b) ? b : !string.IsNullOrEmpty(Value) && Value != "0"; } }

        public override string ToString() { return missing ? string.Empty : node == null ? "null" : node.ToJsonString(); }

        public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.missing || a.node == null;
            if (b == null) return aNull;
            return !aNull && a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            try { return new JSONNode(JsonNode.Parse(aJSON ?? string.Empty), false); }
            catch (JsonException) { return new JSONNode(null, true); }
        }
    }
}

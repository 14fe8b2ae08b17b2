// Small replacement for the SimpleJSON library: a parsed JSON value, object or array. A missing
// member or item reads as an empty value.
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly string value = string.Empty;
        private readonly Dictionary<string, JSONNode> members;
        private readonly List<JSONNode> items;

        internal JSONNode(string value)
        {
            this.value = value;
        }

        internal JSONNode(Dictionary<string, JSONNode> members)
        {
            this.members = members;
        }

        internal JSONNode(List<JSONNode> items)
        {
            this.items = items;
        }

        public JSONNode this[string key]
        {
            // A missing key gives a fresh empty node that is never null; in SimpleJSON the node it
            // gives compares equal to null.
            get { return members != null && members.TryGetValue(key, out var n) ? n : new JSONNode(string.Empty); }
        }

        public JSONNode this[int index]
        {
            get { return items != null && index >= 0 && index < items.Count ? items[index] : new JSONNode(string.Empty); }
        }

        public string Value
        {
            get { return value; }
        }

        public int AsInt
        {
            get
            {
                double d;
                double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
                return (int)d;
            }
        }

        public int Count
        {
            get { return members != null ? members.Count : items != null ? items.Count : 0; }
        }
    }
}

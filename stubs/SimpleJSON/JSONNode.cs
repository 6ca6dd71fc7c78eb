// Stand-in for SimpleJSON (the game's modified build, which reads the API replies): parses JSON text into nodes,
// indexes them by key and position, converts scalars, and writes them back as JSON with ToString().
// It behaves as the game's code assumes (../shared/api.md section 2, "Parser caveats"):
// - a missing key or position gives a node that compares == null, whose ToString() is empty and whose string value
//   is null;
// - a JSON null is read as the string "null" (its ToString() is "\"null\"");
// - comparing a node with a plain value (node == 1) compares their values (a number with a number...);
// - text that does not parse as JSON gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode : IEnumerable
    {
        public virtual JSONNode this[string key] { get { return new JSONMissing(); } }

        public virtual JSONNode this[int index] { get { return new JSONMissing(); } }

        // The scalar's text (a string unquoted); empty for the rest.
        public virtual string Value { get { return ""; } }

        public virtual int Count { get { return 0; } }

        internal virtual IEnumerable<JSONNode> Children { get { yield break; } }

        // The keys of an object's members, in their order.
        public virtual IEnumerable<string> KeyofChilds { get { yield break; } }

        internal virtual void Add(string key, JSONNode item) { }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public IEnumerator GetEnumerator() { return Children.GetEnumerator(); }

        // The node as JSON text.
        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb);

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        static bool IsNull(object o) { return o == null || o is JSONMissing; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            if (b is string) return a is JSONString && a.Value == (string)b;
            if (b is bool) return a is JSONBool && a.Value == ((bool)b ? "true" : "false");
            if (b is int || b is long || b is float || b is double)
                return a is JSONNumber && ((JSONNumber)a).Number == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            return false;
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static JSONNode Parse(string text)
        {
            if (text == null) return null;
            try
            {
                var reader = new Reader(text);
                reader.SkipSpace();
                if (reader.AtEnd) return null;
                var node = reader.ReadValue();
                reader.SkipSpace();
                return reader.AtEnd ? node : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        sealed class Reader
        {
            readonly string text;
            int pos;

            public Reader(string text) { this.text = text; }

            public bool AtEnd { get { return pos >= text.Length; } }

            public void SkipSpace()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
            }

            char Next()
            {
                if (pos >= text.Length) throw new FormatException("unexpected end of JSON");
                return text[pos++];
            }

            void Expect(string word)
            {
                if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0) throw new FormatException("bad JSON at " + pos);
                pos += word.Length;
            }

            public JSONNode ReadValue()
            {
                SkipSpace();
                if (AtEnd) throw new FormatException("unexpected end of JSON");
                var c = text[pos];
                switch (c)
                {
                    case '{': return ReadObject();
                    case '[': return ReadArray();
                    case '"': return new JSONString(ReadString());
                    case 't': Expect("true"); return new JSONBool(true);
                    case 'f': Expect("false"); return new JSONBool(false);
                    case 'n': Expect("null"); return new JSONString("null");
                    default: return ReadNumber();
                }
            }

            JSONNode ReadObject()
            {
                var node = new JSONObject();
                pos++;
                SkipSpace();
                if (!AtEnd && text[pos] == '}') { pos++; return node; }
                while (true)
                {
                    SkipSpace();
                    if (AtEnd || text[pos] != '"') throw new FormatException("bad JSON key at " + pos);
                    var key = ReadString();
                    SkipSpace();
                    if (Next() != ':') throw new FormatException("expected ':' at " + pos);
                    node.Add(key, ReadValue());
                    SkipSpace();
                    var c = Next();
                    if (c == '}') return node;
                    if (c != ',') throw new FormatException("expected ',' at " + pos);
                }
            }

            JSONNode ReadArray()
            {
                var node = new JSONArray();
                pos++;
                SkipSpace();
                if (!AtEnd && text[pos] == ']') { pos++; return node; }
                while (true)
                {
                    node.Add("", ReadValue());
                    SkipSpace();
                    var c = Next();
                    if (c == ']') return node;
                    if (c != ',') throw new FormatException("expected ',' at " + pos);
                }
            }

            string ReadString()
            {
                pos++;
                var sb = new StringBuilder();
                while (true)
                {
                    var c = Next();
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    c = Next();
                    switch (c)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (pos + 4 > text.Length) throw new FormatException("bad escape");
                            sb.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber));
                            pos += 4;
                            break;
                        default: sb.Append(c); break;
                    }
                }
            }

            JSONNode ReadNumber()
            {
                int start = pos;
                while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0) pos++;
                var token = text.Substring(start, pos - start);
                double d;
                if (token.Length == 0 || !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    throw new FormatException("bad JSON value at " + start);
                return new JSONNumber(token);
            }
        }
    }

    public sealed class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONMissing(); }
        }

        public override int Count { get { return items.Count; } }

        internal override IEnumerable<JSONNode> Children { get { return items.ToList(); } }

        internal override void Add(string key, JSONNode item) { items.Add(item); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    sealed class JSONObject : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

        int IndexOf(string key) { return members.FindIndex(m => m.Key == key); }

        public override JSONNode this[string key]
        {
            get
            {
                var i = IndexOf(key);
                return i >= 0 ? members[i].Value : new JSONMissing();
            }
        }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < members.Count ? members[index].Value : new JSONMissing(); }
        }

        public override int Count { get { return members.Count; } }

        internal override IEnumerable<JSONNode> Children { get { return members.Select(m => m.Value).ToList(); } }

        public override IEnumerable<string> KeyofChilds { get { return members.Select(m => m.Key).ToList(); } }

        // A key that comes twice keeps the later value, in the first one's place.
        internal override void Add(string key, JSONNode item)
        {
            var i = IndexOf(key);
            var pair = new KeyValuePair<string, JSONNode>(key, item);
            if (i >= 0) members[i] = pair;
            else members.Add(pair);
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < members.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, members[i].Key);
                sb.Append(':');
                members[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    sealed class JSONString : JSONNode
    {
        readonly string value;

        internal JSONString(string value) { this.value = value; }

        public override string Value { get { return value; } }

        internal override void Write(StringBuilder sb) { WriteString(sb, value); }
    }

    sealed class JSONNumber : JSONNode
    {
        readonly string text;

        internal JSONNumber(string text) { this.text = text; }

        public override string Value { get { return text; } }

        internal double Number { get { return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture); } }

        internal override void Write(StringBuilder sb) { sb.Append(text); }
    }

    sealed class JSONBool : JSONNode
    {
        readonly bool value;

        internal JSONBool(bool value) { this.value = value; }

        public override string Value { get { return value ? "true" : "false"; } }

        internal override void Write(StringBuilder sb) { sb.Append(Value); }
    }

    // What a missing key or position gives: it compares == null, reads as empty, and holds nothing.
    sealed class JSONMissing : JSONNode
    {
        /// <summary>
        /// The empty array returned here is not stored in any parent, unlike SimpleJSON's lazy node
        /// for a missing key, which puts the new array into its parent under that key.
        /// </summary>
        public override JSONArray AsArray { get { return new JSONArray(); } }

        internal override void Write(StringBuilder sb) { }
    }
}

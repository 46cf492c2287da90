// Replacement for the JSONObject library (float build), written for this game's scripts: parses and prints real JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	public JSONObject() { }

	public JSONObject(Type t) { type = t; }

	// Text that is not JSON gives a NULL object.
	public JSONObject(string text)
	{
		try {
			int i = 0;
			JSONObject o = Parse(text, ref i);
			SkipSpace(text, ref i);
			if (i == text.Length) {
				type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; b = o.b;
			}
		} catch (Exception) {
		}
	}

	public static JSONObject Create() { return new JSONObject(); }

	public static JSONObject Create(string text) { return new JSONObject(text); }

	public static implicit operator bool(JSONObject o) { return o != null; }

	public bool IsArray { get { return type == Type.ARRAY; } }
	public bool IsNull { get { return type == Type.NULL; } }
	public bool IsNumber { get { return type == Type.NUMBER; } }
	public bool IsString { get { return type == Type.STRING; } }
	public float f { get { return n; } }
	public int Count { get { return list.Count; } }

	public JSONObject this[int index] { get { return index < list.Count ? list[index] : null; } }

	public JSONObject this[string key]
	{
		get {
			int i = keys.IndexOf(key);
			return type == Type.OBJECT && i >= 0 ? list[i] : null;
		}
	}

	public bool HasField(string key) { return type == Type.OBJECT && keys.Contains(key); }

	// Adding a field that is there already replaces its value, so a message never holds a key twice.
	public void AddField(string key, JSONObject value)
	{
		if (type != Type.OBJECT) {
			Clear();
			type = Type.OBJECT;
		}
		int i = keys.IndexOf(key);
		if (i >= 0) {
			// Replacing in place differs from the library, whose AddField appends a second entry
			// for a key that is already there and leaves replacing to SetField.
			list[i] = value;
		} else {
			keys.Add(key);
			list.Add(value);
		}
	}

	public void AddField(string key, string value) { AddField(key, new JSONObject(Type.STRING) { str = value }); }
	public void AddField(string key, bool value) { AddField(key, new JSONObject(Type.BOOL) { b = value }); }
	public void AddField(string key, float value) { AddField(key, new JSONObject(Type.NUMBER) { n = value }); }
	public void AddField(string key, int value) { AddField(key, (float)value); }
	/// <summary>
	/// The field keeps its place here, while the library's SetField removes the old field and adds
	/// the new one at the end.
	/// </summary>
	public void SetField(string key, float value) { AddField(key, value); }

	public void Add(JSONObject value)
	{
		if (type != Type.ARRAY) {
			Clear();
			type = Type.ARRAY;
		}
		list.Add(value);
	}

	public void Add(int value) { Add(new JSONObject(Type.NUMBER) { n = value }); }

	public void Clear()
	{
		type = Type.NULL;
		list.Clear();
		keys.Clear();
		str = null;
		n = 0;
		b = false;
	}

	// Objects take the other's fields (replacing same-named ones); arrays get the other's items appended.
	public void Merge(JSONObject other)
	{
		if (other == null || other.type == Type.NULL) {
			return;
		}
		if (type == Type.NULL) {
			type = other.type; str = other.str; n = other.n; b = other.b;
		}
		if (type == Type.OBJECT && other.type == Type.OBJECT) {
			for (int i = 0; i < other.keys.Count; i++) {
				AddField(other.keys[i], other.list[i]);
			}
		} else if (type == Type.ARRAY && other.type == Type.ARRAY) {
			list.AddRange(other.list);
		}
	}

	public string Print()
	{
		StringBuilder sb = new StringBuilder();
		Print(this, sb);
		return sb.ToString();
	}

	public override string ToString() { return Print(); }

	static void Print(JSONObject o, StringBuilder sb)
	{
		if (o == null) {
			sb.Append("null");
			return;
		}
		switch (o.type) {
		case Type.STRING: Quote(o.str, sb); break;
		case Type.NUMBER:
			if (o.n == Math.Floor(o.n) && Math.Abs(o.n) < 1e15f) {
				sb.Append(((long)o.n).ToString(CultureInfo.InvariantCulture));
			} else {
				sb.Append(o.n.ToString(CultureInfo.InvariantCulture));
			}
			break;
		case Type.BOOL: sb.Append(o.b ? "true" : "false"); break;
		case Type.OBJECT:
		case Type.ARRAY:
			bool obj = o.type == Type.OBJECT;
			sb.Append(obj ? '{' : '[');
			for (int i = 0; i < o.list.Count; i++) {
				if (i > 0) {
					sb.Append(',');
				}
				if (obj) {
					Quote(o.keys[i], sb);
					sb.Append(':');
				}
				Print(o.list[i], sb);
			}
			sb.Append(obj ? '}' : ']');
			break;
		default: sb.Append("null"); break;
		}
	}

	static void Quote(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s ?? "") {
			switch (c) {
			case '"': sb.Append("\\\""); break;
			case '\\': sb.Append("\\\\"); break;
			case '\n': sb.Append("\\n"); break;
			case '\r': sb.Append("\\r"); break;
			case '\t': sb.Append("\\t"); break;
			default:
				if (c < ' ') {
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				} else {
					sb.Append(c);
				}
				break;
			}
		}
		sb.Append('"');
	}

	static void SkipSpace(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) {
			i++;
		}
	}

	// A plain recursive-descent parser; raw control characters inside strings are taken as they are.
	static JSONObject Parse(string s, ref int i)
	{
		SkipSpace(s, ref i);
		char c = s[i];
		if (c == '{' || c == '[') {
			bool obj = c == '{';
			JSONObject o = new JSONObject(obj ? Type.OBJECT : Type.ARRAY);
			i++;
			SkipSpace(s, ref i);
			if (s[i] == (obj ? '}' : ']')) {
				i++;
				return o;
			}
			while (true) {
				if (obj) {
					SkipSpace(s, ref i);
					if (s[i] != '"') {
						throw new FormatException();
					}
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					if (s[i++] != ':') {
						throw new FormatException();
					}
					o.keys.Add(key);
				}
				o.list.Add(Parse(s, ref i));
				SkipSpace(s, ref i);
				c = s[i++];
				if (c == (obj ? '}' : ']')) {
					return o;
				}
				if (c != ',') {
					throw new FormatException();
				}
			}
		}
		if (c == '"') {
			return new JSONObject(Type.STRING) { str = ParseString(s, ref i) };
		}
		foreach (string word in new[] { "true", "false", "null" }) {
			if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0) {
				i += word.Length;
				return word == "null" ? new JSONObject() : new JSONObject(Type.BOOL) { b = word == "true" };
			}
		}
		int start = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) {
			i++;
		}
		double d = double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		return new JSONObject(Type.NUMBER) { n = (float)d };
	}

	static string ParseString(string s, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		i++;
		while (s[i] != '"') {
			char c = s[i++];
			if (c == '\\') {
				c = s[i++];
				switch (c) {
				case 'n': c = '\n'; break;
				case 'r': c = '\r'; break;
				case 't': c = '\t'; break;
				case 'b': c = '\b'; break;
				case 'f': c = '\f'; break;
				case 'u':
					c = (char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					i += 4;
					break;
				}
			}
			sb.Append(c);
		}
		i++;
		return sb.ToString();
	}
}

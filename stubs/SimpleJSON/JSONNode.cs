// SimpleJSON stand-in: a small working replacement of SimpleJSON's JSONNode (parses objects and arrays, quoted or bare keys and values).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONNode
{
	bool isArray;
	bool isMissing;
	string value = "";
	List<string> keys = new List<string>();
	List<JSONNode> items = new List<JSONNode>();

	public string Value { get { return value; } }
	public int Count { get { return items.Count; } }

	public JSONNode this[string key]
	{
		get
		{
			// A key given twice in one object stays twice in items and in Count, and the last one
			// is read here; SimpleJSON's object keeps one entry per key, the last.
			int i = keys.LastIndexOf(key);
			return i >= 0 ? items[i] : Missing();
		}
	}

	public JSONNode this[int index]
	{
		get { return index >= 0 && index < items.Count ? items[index] : Missing(); }
	}

	public int AsInt { get { int v; return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
	public long AsLong { get { long v; return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0L; } }
	public float AsFloat { get { float v; return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; } }
	// As SimpleJSON: True/False by name, else any non-empty value is true.
	public bool AsBool { get { bool v; return bool.TryParse(value, out v) ? v : !string.IsNullOrEmpty(value); } }

	// A missing key gives null, as SimpleJSON.
	public static implicit operator string(JSONNode node)
	{
		return node == null || node.isMissing ? null : node.value;
	}

	static JSONNode Missing()
	{
		JSONNode node = new JSONNode();
		node.isMissing = true;
		return node;
	}

	void Add(string key, JSONNode node)
	{
		keys.Add(isArray ? null : (key ?? ""));
		items.Add(node);
	}

	// Whitespace outside quotes is dropped; a bare value ends at , } or ]; a comma before a closing bracket is allowed.
	public static JSONNode Parse(string json)
	{
		Stack<JSONNode> stack = new Stack<JSONNode>();
		JSONNode root = null;
		StringBuilder token = new StringBuilder();
		string tokenName = null;
		bool hasToken = false;
		bool quoted = false;
		for (int i = 0; i < json.Length; i++) {
			char c = json[i];
			if (quoted) {
				if (c == '"') {
					quoted = false;
				} else if (c == '\\' && i + 1 < json.Length) {
					c = json[++i];
					token.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c);
				} else {
					token.Append(c);
				}
				continue;
			}
			switch (c) {
			case '"':
				quoted = true;
				hasToken = true;
				break;
			case '{':
			case '[':
				JSONNode node = new JSONNode();
				node.isArray = c == '[';
				if (stack.Count > 0) stack.Peek().Add(tokenName, node);
				else root = node;
				stack.Push(node);
				tokenName = null;
				token.Length = 0;
				hasToken = false;
				break;
			case ':':
				tokenName = token.ToString();
				token.Length = 0;
				hasToken = false;
				break;
			case ',':
			case '}':
			case ']':
				if (hasToken && stack.Count > 0) {
					JSONNode leaf = new JSONNode();
					leaf.value = token.ToString();
					stack.Peek().Add(tokenName, leaf);
				}
				tokenName = null;
				token.Length = 0;
				hasToken = false;
				if (c != ',' && stack.Count > 0) stack.Pop();
				break;
			case ' ':
			case '\t':
			case '\r':
			case '\n':
				break;
			default:
				token.Append(c);
				hasToken = true;
				break;
			}
		}
		return root;
	}
}

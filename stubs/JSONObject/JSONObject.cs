// Stand-in for the JSONObject library (JSONObject for Unity): a JSON value that is built field by
// field, printed, and parsed from text. DalrerelStoreKit uses it for its messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Holds one JSON value whose type field picks which of list, keys, str, n, i and b are meaningful;
/// an object keeps keys and list in step, so keys[k] names list[k]. AddField and Add build
/// containers, first replacing a value of another type with an empty container of the needed kind.
/// Print writes compact JSON, escaping strings and writing a number as an integer when its float
/// equals its long. The string constructor runs the nested strict parser and copies its result in,
/// while a FormatException leaves a NULL value and logs a warning.
/// </summary>
public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type = Type.NULL;

	/// Values of an array, or of an object (in the order of keys).
	public List<JSONObject> list;

	/// Field names of an object.
	public List<string> keys;

	public string str;

	/// A number as float and, when it is whole, as long.
	public float n;
	public long i;

	public bool b;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT)
		{
			list = new List<JSONObject>();
		}
		if (t == Type.OBJECT)
		{
			keys = new List<string>();
		}
	}

	/// <summary>
	/// Parses JSON text; text that is not JSON gives a NULL value and a warning.
	/// </summary>
	public JSONObject(string json)
	{
		try
		{
			Parser parser = new Parser(json ?? "");
			JSONObject value = parser.ParseDocument();
			CopyFrom(value);
		}
		catch (FormatException e)
		{
			Debug.LogWarning("JSONObject", "Improper JSON formatting: " + e.Message);
			type = Type.NULL;
		}
	}

	/// <summary>
	/// Adds a string field (an object is made of a value that was not one).
	/// </summary>
	public void AddField(string name, string val)
	{
		AddField(name, StringValue(val));
	}

	public void AddField(string name, JSONObject obj)
	{
		MakeContainer(Type.OBJECT);
		keys.Add(name);
		list.Add(obj ?? new JSONObject(Type.NULL));
	}

	/// <summary>
	/// Adds a string to an array (an array is made of a value that was not one).
	/// </summary>
	public void Add(string val)
	{
		MakeContainer(Type.ARRAY);
		list.Add(StringValue(val));
	}

	/// The value of that field of an object; null when there is none.
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT)
		{
			return null;
		}
		for (int index = 0; index < keys.Count; index++)
		{
			if (keys[index] == name)
			{
				return list[index];
			}
		}
		return null;
	}

	/// <summary>
	/// The value as JSON text.
	/// </summary>
	public string Print(bool pretty = false)
	{
		// pretty is ignored here, so the output is always compact, unlike the JSONObject library,
		// which indents it when pretty is true.
		StringBuilder builder = new StringBuilder();
		Write(builder);
		return builder.ToString();
	}

	public override string ToString()
	{
		return Print();
	}

	private static JSONObject StringValue(string val)
	{
		if (val == null)
		{
			return new JSONObject(Type.NULL);
		}
		JSONObject value = new JSONObject(Type.STRING);
		value.str = val;
		return value;
	}

	private void MakeContainer(Type container)
	{
		if (type != container)
		{
			type = container;
			list = new List<JSONObject>();
			keys = container == Type.OBJECT ? new List<string>() : null;
		}
	}

	private void CopyFrom(JSONObject value)
	{
		type = value.type;
		list = value.list;
		keys = value.keys;
		str = value.str;
		n = value.n;
		i = value.i;
		b = value.b;
	}

	private void Write(StringBuilder builder)
	{
		switch (type)
		{
			case Type.NULL:
				builder.Append("null");
				break;
			case Type.BOOL:
				builder.Append(b ? "true" : "false");
				break;
			case Type.NUMBER:
				if (n == i)
				{
					builder.Append(i.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					builder.Append(n.ToString("R", CultureInfo.InvariantCulture));
				}
				break;
			case Type.STRING:
				WriteString(builder, str);
				break;
			case Type.OBJECT:
			case Type.ARRAY:
				bool isObject = type == Type.OBJECT;
				builder.Append(isObject ? '{' : '[');
				for (int index = 0; index < list.Count; index++)
				{
					if (index > 0)
					{
						builder.Append(',');
					}
					if (isObject)
					{
						WriteString(builder, keys[index]);
						builder.Append(":");
					}
					list[index].Write(builder);
				}
				builder.Append(isObject ? '}' : ']');
				break;
		}
	}

	private static void WriteString(StringBuilder builder, string text)
	{
		builder.Append('"');
		foreach (char c in text ?? "")
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				default:
					if (c < ' ')
					{
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else
					{
						builder.Append(c);
					}
					break;
			}
		}
		builder.Append('"');
	}

	/// <summary>
	/// A strict recursive-descent JSON reader; errors are FormatExceptions.
	/// </summary>
	private class Parser
	{
		private readonly string text;
		private int pos;

		public Parser(string text)
		{
			this.text = text;
		}

		public JSONObject ParseDocument()
		{
			JSONObject value = ParseValue();
			SkipSpace();
			if (pos < text.Length)
			{
				throw Error("text after the value");
			}
			return value;
		}

		private JSONObject ParseValue()
		{
			SkipSpace();
			if (pos >= text.Length)
			{
				throw Error("unexpected end");
			}
			char c = text[pos];
			if (c == '{')
			{
				return ParseObject();
			}
			if (c == '[')
			{
				return ParseArray();
			}
			if (c == '"')
			{
				return StringValue(ParseString());
			}
			if (c == '-' || (c >= '0' && c <= '9'))
			{
				return ParseNumber();
			}
			if (Take("true"))
			{
				JSONObject value = new JSONObject(Type.BOOL);
				value.b = true;
				return value;
			}
			if (Take("false"))
			{
				return new JSONObject(Type.BOOL);
			}
			if (Take("null"))
			{
				return new JSONObject(Type.NULL);
			}
			throw Error("unexpected '" + c + "'");
		}

		private JSONObject ParseObject()
		{
			JSONObject value = new JSONObject(Type.OBJECT);
			pos++;
			SkipSpace();
			if (Peek() == '}')
			{
				pos++;
				return value;
			}
			while (true)
			{
				SkipSpace();
				if (Peek() != '"')
				{
					throw Error("expected a field name");
				}
				string key = ParseString();
				SkipSpace();
				Expect(':');
				value.keys.Add(key);
				value.list.Add(ParseValue());
				SkipSpace();
				if (Peek() == ',')
				{
					pos++;
					continue;
				}
				Expect('}');
				return value;
			}
		}

		private JSONObject ParseArray()
		{
			JSONObject value = new JSONObject(Type.ARRAY);
			pos++;
			SkipSpace();
			if (Peek() == ']')
			{
				pos++;
				return value;
			}
			while (true)
			{
				value.list.Add(ParseValue());
				SkipSpace();
				if (Peek() == ',')
				{
					pos++;
					continue;
				}
				Expect(']');
				return value;
			}
		}

		private string ParseString()
		{
			StringBuilder builder = new StringBuilder();
			pos++;
			while (true)
			{
				if (pos >= text.Length)
				{
					throw Error("unterminated string");
				}
				char c = text[pos++];
				if (c == '"')
				{
					return builder.ToString();
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				if (pos >= text.Length)
				{
					throw Error("unterminated escape");
				}
				char e = text[pos++];
				switch (e)
				{
					case '"': builder.Append('"'); break;
					case '\\': builder.Append('\\'); break;
					case '/': builder.Append('/'); break;
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > text.Length || !int.TryParse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						{
							throw Error("bad \\u escape");
						}
						builder.Append((char)code);
						pos += 4;
						break;
					default:
						throw Error("bad escape \\" + e);
				}
			}
		}

		private JSONObject ParseNumber()
		{
			int start = pos;
			while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0)
			{
				pos++;
			}
			string number = text.Substring(start, pos - start);
			double d;
			if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				throw Error("bad number " + number);
			}
			JSONObject value = new JSONObject(Type.NUMBER);
			value.n = (float)d;
			long whole;
			value.i = long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole) ? whole : (long)d;
			return value;
		}

		private bool Take(string word)
		{
			if (string.CompareOrdinal(text, pos, word, 0, word.Length) == 0)
			{
				pos += word.Length;
				return true;
			}
			return false;
		}

		private char Peek()
		{
			return pos < text.Length ? text[pos] : '\0';
		}

		private void Expect(char c)
		{
			if (Peek() != c)
			{
				throw Error("expected '" + c + "'");
			}
			pos++;
		}

		private void SkipSpace()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}
		}

		private FormatException Error(string what)
		{
			return new FormatException(what + " at " + pos);
		}
	}
}

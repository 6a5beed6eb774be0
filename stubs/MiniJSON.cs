// Stand-in for the third-party MiniJSON library (its older API: MiniJSON.jsonDecode / MiniJSON.jsonEncode).
// Objects decode to Hashtable, arrays to ArrayList, numbers to double; strings, bools and null as they are.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		int index = 0;
		return ParseValue(json, ref index);
	}

	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		EncodeValue(json, builder);
		return builder.ToString();
	}

	private static void SkipWhitespace(string json, ref int index)
	{
		while (index < json.Length && char.IsWhiteSpace(json[index]))
		{
			index++;
		}
	}

	private static object ParseValue(string json, ref int index)
	{
		SkipWhitespace(json, ref index);
		char c = json[index];
		if (c == '{')
		{
			Hashtable table = new Hashtable();
			index++;
			SkipWhitespace(json, ref index);
			while (json[index] != '}')
			{
				string key = (string)ParseValue(json, ref index);
				SkipWhitespace(json, ref index);
				index++; // ':'
				table[key] = ParseValue(json, ref index);
				SkipWhitespace(json, ref index);
				if (json[index] == ',')
				{
					index++;
					SkipWhitespace(json, ref index);
				}
			}
			index++;
			return table;
		}
		if (c == '[')
		{
			ArrayList list = new ArrayList();
			index++;
			SkipWhitespace(json, ref index);
			while (json[index] != ']')
			{
				list.Add(ParseValue(json, ref index));
				SkipWhitespace(json, ref index);
				if (json[index] == ',')
				{
					index++;
				}
			}
			index++;
			return list;
		}
		if (c == '"')
		{
			StringBuilder builder = new StringBuilder();
			index++;
			while (json[index] != '"')
			{
				c = json[index++];
				if (c == '\\')
				{
					c = json[index++];
					switch (c)
					{
						case 'n': builder.Append('\n'); break;
						case 't': builder.Append('\t'); break;
						case 'r': builder.Append('\r'); break;
						case 'b': builder.Append('\b'); break;
						case 'f': builder.Append('\f'); break;
						case 'u': builder.Append((char)Convert.ToInt32(json.Substring(index, 4), 16)); index += 4; break;
						default: builder.Append(c); break;
					}
				}
				else
				{
					builder.Append(c);
				}
			}
			index++;
			return builder.ToString();
		}
		foreach (string word in new string[] { "true", "false", "null" })
		{
			if (string.CompareOrdinal(json, index, word, 0, word.Length) == 0)
			{
				index += word.Length;
				return word == "null" ? null : (object)(word == "true");
			}
		}
		int start = index;
		while (index < json.Length && "+-.eE0123456789".IndexOf(json[index]) >= 0)
		{
			index++;
		}
		return double.Parse(json.Substring(start, index - start), CultureInfo.InvariantCulture);
	}

	private static void EncodeValue(object value, StringBuilder builder)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string)
		{
			builder.Append('"');
			foreach (char c in (string)value)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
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
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is IDictionary)
		{
			IDictionary table = (IDictionary)value;
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in table)
			{
				if (!first)
				{
					builder.Append(',');
				}
				EncodeValue(entry.Key.ToString(), builder);
				builder.Append(':');
				EncodeValue(entry.Value, builder);
				first = false;
			}
			builder.Append('}');
		}
		else if (value is IList)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IList)value)
			{
				if (!first)
				{
					builder.Append(',');
				}
				EncodeValue(item, builder);
				first = false;
			}
			builder.Append(']');
		}
		else if (value is IConvertible)
		{
			builder.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		}
		else
		{
			EncodeValue(value.ToString(), builder);
		}
	}
}

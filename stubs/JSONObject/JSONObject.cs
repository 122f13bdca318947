// Stand-in for JSONObject (the Unity community JSON class): parses JSON text into a tree. Text that is
// not JSON gives type NULL; GetField of a missing name gives null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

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
	public string str;
	public double n;
	public bool b;
	public List<string> keys = new List<string> ();
	public List<JSONObject> list = new List<JSONObject> ();

	private JSONObject ()
	{
	}

	public JSONObject (string text)
	{
		int at = 0;
		try
		{
			Parse (text ?? "", ref at);
			SkipSpace (text ?? "", ref at);
			if (at != (text ?? "").Length)
			{
				throw new System.FormatException ();
			}
		}
		catch (System.Exception)
		{
			type = Type.NULL;
			keys.Clear ();
			list.Clear ();
		}
	}

	public JSONObject GetField (string name)
	{
		int index = type == Type.OBJECT ? keys.IndexOf (name) : -1;
		return index >= 0 ? list[index] : null;
	}

	private void Parse (string s, ref int at)
	{
		SkipSpace (s, ref at);
		char c = s[at];
		if (c == '{' || c == '[')
		{
			type = c == '{' ? Type.OBJECT : Type.ARRAY;
			char close = c == '{' ? '}' : ']';
			at++;
			SkipSpace (s, ref at);
			if (s[at] == close)
			{
				at++;
				return;
			}
			while (true)
			{
				if (type == Type.OBJECT)
				{
					SkipSpace (s, ref at);
					keys.Add (ParseString (s, ref at));
					SkipSpace (s, ref at);
					Expect (s, ref at, ':');
				}
				JSONObject item = new JSONObject ();
				item.Parse (s, ref at);
				list.Add (item);
				SkipSpace (s, ref at);
				if (s[at] == close)
				{
					at++;
					return;
				}
				Expect (s, ref at, ',');
			}
		}
		if (c == '"')
		{
			type = Type.STRING;
			str = ParseString (s, ref at);
		}
		else if (Word (s, ref at, "true"))
		{
			type = Type.BOOL;
			b = true;
		}
		else if (Word (s, ref at, "false"))
		{
			type = Type.BOOL;
		}
		else if (Word (s, ref at, "null"))
		{
			type = Type.NULL;
		}
		else
		{
			int start = at;
			while (at < s.Length && "+-0123456789.eE".IndexOf (s[at]) >= 0)
			{
				at++;
			}
			type = Type.NUMBER;
			n = double.Parse (s.Substring (start, at - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}

	private static string ParseString (string s, ref int at)
	{
		Expect (s, ref at, '"');
		StringBuilder sb = new StringBuilder ();
		while (s[at] != '"')
		{
			char c = s[at++];
			if (c == '\\')
			{
				c = s[at++];
				switch (c)
				{
				case 'b': c = '\b'; break;
				case 'f': c = '\f'; break;
				case 'n': c = '\n'; break;
				case 'r': c = '\r'; break;
				case 't': c = '\t'; break;
				case 'u':
					c = (char)int.Parse (s.Substring (at, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					at += 4;
					break;
				}
			}
			sb.Append (c);
		}
		at++;
		return sb.ToString ();
	}

	private static bool Word (string s, ref int at, string word)
	{
		if (string.CompareOrdinal (s, at, word, 0, word.Length) != 0)
		{
			return false;
		}
		at += word.Length;
		return true;
	}

	private static void Expect (string s, ref int at, char c)
	{
		if (s[at] != c)
		{
			throw new System.FormatException ();
		}
		at++;
	}

	private static void SkipSpace (string s, ref int at)
	{
		while (at < s.Length && char.IsWhiteSpace (s[at]))
		{
			at++;
		}
	}
}

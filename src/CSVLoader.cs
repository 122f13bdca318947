using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads a table of text: one record per line ("\n", or the given line separators), fields split by
/// "," unless other separators are given. Blank records are skipped, so a trailing "| " or a final
/// newline adds no row. A missing file gives no rows. Each Get* consumes the next field of the
/// current row; past the end of a row or of the table they give 0 or null.
/// </summary>
public class CSVLoader
{
	private static readonly string[] defaultFieldSeps = { "," };
	private static readonly string[] defaultLineSeps = { "\n" };

	private List<string[]> rows = new List<string[]>();
	private int line;
	private int valueIndex;

	public CSVLoader(string path) : this(path, null)
	{
	}

	public CSVLoader(string path, string[] fieldSeps)
	{
		Parse(ReadFile(path), fieldSeps, null);
	}

	public CSVLoader(string text, bool isText, string[] fieldSeps, string[] lineSeps)
	{
		Parse(isText ? text : ReadFile(text), fieldSeps, lineSeps);
	}

	public int LineMaxNum
	{
		get
		{
			return rows.Count;
		}
	}

	/// <summary>
	/// Column of the current row that the next Get* reads.
	/// </summary>
	public int ValueIndex
	{
		get
		{
			return valueIndex;
		}
		set
		{
			valueIndex = value;
		}
	}

	public void NextLine()
	{
		line++;
		valueIndex = 0;
	}

	/// <summary>
	/// Puts the column cursor of the current row at the given column; the row stays where it is, so
	/// "SetLine(0); NextLine()" moves on to the next row.
	/// </summary>
	public void SetLine(int column)
	{
		valueIndex = column;
	}

	public string GetString()
	{
		string[] row = line < rows.Count ? rows[line] : null;
		string value = (row != null && valueIndex < row.Length) ? row[valueIndex] : null;
		valueIndex++;
		return value;
	}

	/// <summary>
	/// Accepts spaces and decimals: " 980.5" gives 980.
	/// </summary>
	public int GetInt()
	{
		return (int)ParseNumber(GetString());
	}

	public float GetFloat()
	{
		return (float)ParseNumber(GetString());
	}

	private static double ParseNumber(string text)
	{
		double value;
		if (text == null)
		{
			return 0;
		}
		// Numbers are written with the current culture (float ToString); data files use '.'.
		if (double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out value)
			|| double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return 0;
	}

	private static string ReadFile(string path)
	{
		Stream stream = CFileManager.GetInstance.LoadFile(path);
		if (stream == null)
		{
			return null;
		}
		using (StreamReader reader = new StreamReader(stream))
		{
			return reader.ReadToEnd();
		}
	}

	private void Parse(string text, string[] fieldSeps, string[] lineSeps)
	{
		if (text == null)
		{
			return;
		}
		foreach (string record in text.Replace("\r", string.Empty).Split(lineSeps ?? defaultLineSeps, StringSplitOptions.None))
		{
			if (record.Trim().Length > 0)
			{
				rows.Add(record.Split(fieldSeps ?? defaultFieldSeps, StringSplitOptions.None));
			}
		}
	}
}

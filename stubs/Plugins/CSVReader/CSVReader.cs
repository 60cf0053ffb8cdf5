// Stand-in for CSVReader (the public-domain Unify wiki script): SplitCsvGrid and SplitCsvLine.
// A real CSV split: fields are separated by commas and records by line ends (\n or \r\n); a field in double quotes may
// hold commas, line ends and doubled quotes ("" for "). The grid is indexed [column, row] and, as the script's callers
// expect, is one wider and one taller than the data (GetUpperBound gives the column and row counts); missing cells
// are null. A line end at the very end of the text does not start another row.
using System.Collections.Generic;
using System.Text;

public static class CSVReader
{
	public static string[,] SplitCsvGrid(string csvText)
	{
		List<List<string>> rows = Split(csvText);
		int width = 0;
		foreach (List<string> row in rows)
		{
			width = row.Count > width ? row.Count : width;
		}
		string[,] grid = new string[width + 1, rows.Count + 1];
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < rows[y].Count; x++)
			{
				grid[x, y] = rows[y][x];
			}
		}
		return grid;
	}

	public static string[] SplitCsvLine(string line)
	{
		List<List<string>> rows = Split(line);
		return rows.Count > 0 ? rows[0].ToArray() : new string[0];
	}

	static List<List<string>> Split(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool rowHasData = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
				{
					field.Append(c);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
				rowHasData = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
				rowHasData = true;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				if (rowHasData || field.Length > 0)
				{
					row.Add(field.ToString());
				}
				rows.Add(row);
				row = new List<string>();
				field.Length = 0;
				rowHasData = false;
			}
			else
			{
				field.Append(c);
				rowHasData = true;
			}
		}
		if (rowHasData || field.Length > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}

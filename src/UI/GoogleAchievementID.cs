using System.Collections.Generic;
using UnityEngine;

// Google Play achievement ids by achievement description key, from Resources/GoogleAchievementIDs (key,id lines)
public static class GoogleAchievementID
{
	private const string DATA_PATH = "GoogleAchievementIDs";

	private static Dictionary<string, string> ids;

	public static string GetAchievementID(string description)
	{
		if (ids == null)
		{
			ids = new Dictionary<string, string>();
			TextAsset data = Resources.Load<TextAsset>(DATA_PATH);
			if (data != null)
			{
				string[,] grid = CSVReader.SplitCsvGrid(data.text);
				for (int j = 0; j < grid.GetUpperBound(1); j++)
				{
					if (!string.IsNullOrEmpty(grid[0, j]) && !string.IsNullOrEmpty(grid[1, j]))
					{
						ids[grid[0, j].Trim()] = grid[1, j].Trim();
					}
				}
			}
		}
		string id;
		return description != null && ids.TryGetValue(description, out id) ? id : null;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-game debug console: once initialised, keeps the last log messages.
/// </summary>
public class TinyConsoleController : SingletonMonoBehaviour<TinyConsoleController>
{
	private const int MAX_LINES = 100;

	private List<string> lines = new List<string>();
	private bool isInitialized;

	public void Init()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			Application.logMessageReceived += HandleLog;
		}
	}

	private void OnDestroy()
	{
		Application.logMessageReceived -= HandleLog;
	}

	private void HandleLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(type + ": " + condition);
		if (lines.Count > MAX_LINES)
		{
			lines.RemoveAt(0);
		}
	}
}

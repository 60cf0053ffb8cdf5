/*
 * Debug overlay that lets the main chunk type of the ChunkSpawner on the same object be switched
 * during play. Start caches the spawner and its list of chunk types. DrawGUI draws the current
 * chunk name and, when the game is not running, a button labelled with the main type. The button
 * opens a scrollable list of all types, and picking one sets mainChunkType, resets
 * GameLayerController and closes the list. Positions and sizes are screen fractions that ToScreen
 * converts to pixels.
 */
using UnityEngine;
using System.Collections.Generic;

//used for debug mode for change chunk types in game
public class ChunkSpawnerDebugMode : MonoBehaviour
{
	/// <summary>
	/// Top-left corner of the button or list, as fractions of screen width and height.
	/// </summary>
	public Vector2 initialPosition = new Vector2(0.0f, 0.0f);
	public Vector2 buttonSize = new Vector2(0.2f, 0.05f);
	/// <summary>
	/// Vertical gap between list buttons, as a fraction of screen height.
	/// </summary>
	public float buttonDelta = 0.0f;

	private ChunkSpawner chunkSpawner;
	private List<string> chunksTypes;
	private Vector2 scrollPosition = Vector2.zero;

	private bool showScrollView;
	private bool isStarted;

	private void Start()
	{
		chunkSpawner = gameObject.GetComponent<ChunkSpawner>();
		chunksTypes = chunkSpawner.GetChunksTypes();

		isStarted = true;
	}

	private void DrawGUI()
	{
		if (!DebugGUI.Instance.IsShown) return;
		GUIStyle sbS = GUI.skin.verticalScrollbar;
		// Widens the shared vertical scrollbar style so the chunk list has a wider scrollbar.
		sbS.fixedWidth = 49.0f;

		GUI.Label(new Rect(25, Screen.height - 25, (float)Screen.width, 25.0f), chunkSpawner.GetCurrentChunkName());


		if (!isStarted) return;
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning) return;
		Vector2 point = ToScreen(initialPosition);
		Vector2 size = ToScreen(buttonSize);
		float delta = buttonDelta * Screen.height;

		if (!showScrollView)
		{
			if (GUI.Button(new Rect(point.x, point.y, size.x, size.y), chunkSpawner.mainChunkType))
			{
				showScrollView = true;
			}
		}

		if (showScrollView)
		{
			// The viewport is 50 px wider than the buttons to fit the scrollbar, and its height is
			// capped at the screen. For example, 50 px buttons, no gap and 30 types give 1500 px
			// of content in a 1000 px view on a 1000 px screen.
			scrollPosition = GUI.BeginScrollView(new Rect(point.x, point.y, size.x + 50.0f, (Mathf.Min((size.y + delta) * chunksTypes.Count, Screen.height))), scrollPosition, new Rect(0, 0, size.x, (size.y + delta) * chunksTypes.Count));

			for (int i = 0; i < chunksTypes.Count; i++)
			{
				if (GUI.Button(new Rect(0, (size.y + delta) * i, size.x, size.y), chunksTypes[i]))
				{
					ChangeChunksType(chunksTypes[i]);
				}
			}

			GUI.EndScrollView();
		}	

		sbS.fixedWidth = 15.0f;
	}

	private void ChangeChunksType(string newType)
	{
		chunkSpawner.mainChunkType = newType;
		// Resets the game layer controller after the type changes, then collapses the list.
		GameLayerController.Instance.Reset();
		showScrollView = false;
	}

	/// <summary>
	/// Scales a rect given in screen fractions into pixels.
	/// </summary>
	public static Rect ToScreen(Rect r)
	{
		return new Rect(
			r.xMin * Screen.width, 
			r.yMin * Screen.height, 
			r.width * Screen.width, 
			r.height * Screen.height
			);
	}

	public static Vector2 ToScreen(Vector2 v)
	{
		return new Vector2(
			v.x * Screen.width, 
			v.y * Screen.height
			);
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NodePlayTests
{
	[Fact]
	public void PlayButton_StartsHiddenFlipsToTheNodesSide_ClickSelectsTheCurrentNode_NodeRotates()
	{
		TestScene.New();
		GameObject mapObject = new GameObject("Map");
		mapObject.SetActive(false);
		GUIMapLevelsControllerNew map = mapObject.AddComponent<GUIMapLevelsControllerNew>();
		TestScene.Set(map, "instance", map);
		List<GUILevelEntryNew> entries = new List<GUILevelEntryNew>();
		List<int> selected = new List<int>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject node = new GameObject("Node" + i);
			node.SetActive(false);
			GUILevelEntryNew entry = node.AddComponent<GUILevelEntryNew>();
			entry.LevelNumber = i;
			entry.onLevelSelected = selected.Add;
			entries.Add(entry);
		}
		TestScene.Set(map, "levelEntries", entries);
		Profile.Instance.CurrentNode = 2;

		GameObject go = new GameObject("PlayButton");
		go.SetActive(false);
		NodePlayButton play = go.AddComponent<NodePlayButton>();
		Transform background = new GameObject("Background").transform;
		Transform offset = new GameObject("Offset").transform;
		Button button = new GameObject("Play").AddComponent<Button>();
		TestScene.Set(play, "background", background);
		TestScene.Set(play, "buttonOffset", offset);
		TestScene.Set(play, "buttonPlay", button);
		go.SetActive(true);
		Assert.False(go.activeSelf);

		go.SetActive(true);
		play.GetOffset(InfoPosition.Right);
		Assert.Equal(180f, background.eulerAngles.z, 3);
		Assert.Equal(94f, offset.localPosition.x, 3);
		play.GetOffset(InfoPosition.Left);
		Assert.Equal(0f, background.eulerAngles.z, 3);
		Assert.Equal(-94f, offset.localPosition.x, 3);
		button.onClick.Invoke();
		Assert.Equal(new List<int> { 2 }, selected);
		go.SetActive(false);
		button.onClick.Invoke();
		Assert.Single(selected);

		NodeRotate rotate = new GameObject("Node").AddComponent<NodeRotate>();
		Transform root = new GameObject("Root").transform;
		TestScene.Set(rotate, "rotateRoot", root);
		rotate.Rotate(NodeRotateParams.Horizontal);
		Assert.Equal(90f, root.eulerAngles.y, 3);
		rotate.Rotate(NodeRotateParams.Vertical);
		Assert.Equal(0f, root.eulerAngles.y, 3);
	}
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RankListTests
{
	[Fact]
	public void RankList_LaysOutTenRowsOverTheRanks_RecyclesTheTopRowBelowOnScrollDown_AndBackUp()
	{
		TestScene.New();
		GameObject template = new GameObject("RankItem");
		template.AddComponent<RectTransform>();
		GameObject go = new GameObject("Content");
		go.SetActive(false);
		RectTransform content = go.AddComponent<RectTransform>();
		ListItemScrollView list = go.AddComponent<ListItemScrollView>();
		list.ItemObj = template;
		go.SetActive(true);
		Assert.Equal(0, go.transform.childCount);

		for (int i = 0; i < 15; i++) LLParseManagerOURS.Instance.RankDatas.Add(new RankData { nick = "p" + i, score = 100 - i });
		List<int> shown = new List<int>();
		List<GameObject> rows = new List<GameObject>();
		list.callBack = (index, dataIndex, row) => { shown.Add(dataIndex); rows.Add(row); };
		list.IniteStartView();
		Assert.Equal(new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, shown);
		Assert.Equal(1500f, content.sizeDelta.y);
		Assert.Equal(-940f, rows[9].transform.localPosition.y);
		GameObject top = rows[0];

		rows.Clear();
		content.localPosition = new Vector3(0f, 150f, 0f);
		EngineHost.RunFrames(1);
		Assert.Same(top, rows[0]);
		Assert.Equal(-1040f, top.transform.localPosition.y);

		shown.Clear();
		rows.Clear();
		content.localPosition = new Vector3(0f, 50f, 0f);
		EngineHost.RunFrames(1);
		Assert.Equal(new List<int> { 0 }, shown);
		Assert.Same(top, rows[0]);
		Assert.Equal(-40f, top.transform.localPosition.y);
	}
}

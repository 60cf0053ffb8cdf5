using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionRulesTests : System.IDisposable
{
	public void Dispose()
	{
		foreach (Actor actor in Object.FindObjectsOfType<Actor>()) Object.DestroyImmediate(actor.gameObject);
	}

	[Fact]
	public void MissionConditions_MadeFromTheirShortForm_ScoreMustBeBeaten_TrackMustMatch_UnknownMakesNone()
	{
		TestScene.New();
		GameObject mission = new GameObject("Mission");
		MissionCondition score = MissionCombiner.CreateCondition(new KeyValuePair<string, string>("Score", "500"), mission);
		MissionCondition track = MissionCombiner.CreateCondition(new KeyValuePair<string, string>("Track", "2"), mission);
		Assert.Null(MissionCombiner.CreateCondition(new KeyValuePair<string, string>("gun", "Stick"), mission));
		Assert.Equal(2, mission.GetComponents<MissionCondition>().Length);

		Profile.Instance.CurrentScore = 500;
		Assert.False(score.IsSatisfied());
		Profile.Instance.CurrentScore = 501;
		Assert.True(score.IsSatisfied());

		Actor actor = new GameObject("Actor").AddComponent<Actor>();
		TestScene.Set(actor, "currentTrack", 1);
		Assert.False(track.IsSatisfied());
		TestScene.Set(actor, "currentTrack", 2);
		Assert.True(track.IsSatisfied());
	}
}

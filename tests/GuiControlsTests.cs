using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuiControlsTests
{
	static tk2dTextMesh Label(string name, Transform parent)
	{
		tk2dTextMesh label = new GameObject(name).AddComponent<tk2dTextMesh>();
		label.transform.parent = parent;
		return label;
	}

	[Fact]
	public void SaleBadge_PutsTheTextUnderThePercent_AndCentresOnBoth()
	{
		TestScene.New();
		GUISaleBadgeControl badge = new GameObject("SaleBadge").AddComponent<GUISaleBadgeControl>();
		tk2dTextMesh text = Label("Text", badge.transform);
		text.text = "SALE";
		TestScene.Set(badge, "percentLabel", Label("Percent", badge.transform));
		TestScene.Set(badge, "textLabel", text);
		TestScene.Set(badge, "offset", 0.5f);

		badge.SetPercentString("-50%");
		Assert.Equal("-50%", badge.PercentLabel.text);
		Assert.Equal(-1.5f, text.transform.localPosition.y);
		Assert.Equal(2.5f, badge.ControlSize);
		Assert.Equal(0.75f, badge.transform.localPosition.y);

		badge.IsTextHidden = true;
		badge.SetPercentString("-20%");
		Assert.False(text.gameObject.activeSelf);
		Assert.Equal(1f, badge.ControlSize);
		Assert.Equal(0f, badge.transform.localPosition.y);
	}

	[Fact]
	public void PriceWithIcon_LaysOutLabelAndIcon_CrossesThePrice_HidesTheIcon()
	{
		TestScene.New();
		GUIPriceWithIcon price = null;
		tk2dTextMesh label = null;
		tk2dSprite icon = null, cross = null;
		EngineHost.Build(() =>
		{
			price = new GameObject("Price").AddComponent<GUIPriceWithIcon>();
			label = Label("Label", price.transform);
			icon = new GameObject("Icon").AddComponent<tk2dSprite>();
			icon.transform.parent = price.transform;
			icon.scale = new Vector3(10f, 10f, 1f);
			cross = new GameObject("Cross").AddComponent<tk2dSprite>();
			TestScene.Set(price, "priceLabel", label);
			TestScene.Set(price, "priceIcon", icon);
			TestScene.Set(price, "priceCross", cross);
			TestScene.Set(price, "anchor", TextAnchor.MiddleLeft);
			TestScene.Set(price, "offset", 4f);
		});

		price.SetPrice("120");
		Assert.Equal(37f, price.ControlSize);
		Assert.Equal(20f, label.transform.localPosition.x);
		Assert.Equal(-18.5f + 7f, icon.transform.localPosition.x, 3);

		label.color = Color.red;
		price.IsPriceCrossed = true;
		Assert.True(cross.gameObject.activeSelf);
		Assert.Equal(label.transform.localPosition, cross.transform.localPosition);
		Assert.Equal(Color.red, cross.color);
		Assert.Equal(13f * 0.25f, cross.scale.x);

		price.IsIconHidden = true;
		price.SetPrice("9");
		Assert.False(icon.gameObject.activeSelf);
		Assert.Equal(35f, price.ControlSize);
		Assert.Equal(-17.5f, icon.transform.localPosition.x);
	}

	[Fact]
	public void ChallengeButton_ClickReportsItself_ColoursSwapWhenInactive()
	{
		TestScene.New();
		SelectChallengeButton button = new GameObject("Challenge").AddComponent<SelectChallengeButton>();
		tk2dUIItem item = button.gameObject.AddComponent<tk2dUIItem>();
		tk2dSprite background = new GameObject("Back").AddComponent<tk2dSprite>();
		TestScene.Set(button, "background", background);
		TestScene.Set(button, "label", Label("Label", button.transform));
		SelectChallengeButton clicked = null;
		button.OnClick += b => clicked = b;
		EngineHost.RunFrames(1);

		item.SimulateClick();
		Assert.Same(button, clicked);

		button.SetButtonActive(true, Color.blue, Color.white);
		Assert.Equal(Color.blue, background.color);
		Assert.Equal(Color.white, button.Label.color);
		button.SetButtonActive(false, Color.blue, Color.white, false);
		Assert.Equal(Color.white, background.color);
		Assert.Equal(Color.blue, button.Label.color);
		Assert.False(item.enabled);
	}

	[Fact]
	public void NavigationBarTitle_HiddenAtStart_ShownWhileTheTitleAppears()
	{
		TestScene.New();
		GUINavigationBarTitle bar = new GameObject("NavigationBar").AddComponent<GUINavigationBarTitle>();
		GameObject title = new GameObject("Title");
		TestScene.Set(bar, "title", title.transform);
		TestScene.Set(bar, "titleLabel", Label("TitleLabel", title.transform));
		EngineHost.RunFrames(1);
		Assert.False(title.activeSelf);

		bar.TitleWillAppear();
		Assert.True(title.activeSelf);
		bar.TitleDisappeared();
		Assert.False(title.activeSelf);
	}

	[Fact]
	public void FriendInvite_LabelTextAndSlotFollowTheState()
	{
		TestScene.New();
		FriendInvit invite = new GameObject("FriendInvit").AddComponent<FriendInvit>();
		Text text = new GameObject("Text").AddComponent<Text>();
		GameObject effect = new GameObject("Effect");
		RectTransform[] slots = new RectTransform[3];
		for (int i = 0; i < slots.Length; i++) slots[i] = new GameObject("Slot" + i).AddComponent<RectTransform>();
		TestScene.Set(invite, "textInfo", text);
		TestScene.Set(invite, "objEffect", effect);
		TestScene.Set(invite, "transform", slots);

		invite.FriendState = 0;
		Assert.Equal("Invite+20", text.text);
		Assert.Same(slots[0], text.transform.parent);
		Assert.True(effect.activeSelf);

		invite.FriendState = 1;
		Assert.Equal("Sent", text.text);
		Assert.False(effect.activeSelf);
		Assert.Same(slots[1], text.transform.parent);

		invite.FriendState = 2;
		Assert.Equal("Get+20", text.text);
		Assert.Same(slots[2], text.transform.parent);
		Assert.Equal(Vector3.zero, text.transform.localPosition);
	}

	[Fact]
	public void IntroCamera_KeepsTheFieldOfViewOnTallScreens_NarrowsItOnSquarerOnes()
	{
		TestScene.New();
		Screen.SetResolution(640, 1136, true);
		Camera tall = null;
		EngineHost.Build(() => { tall = new GameObject("IntroCamera").AddComponent<Camera>(); tall.fieldOfView = 60f; tall.gameObject.AddComponent<IntroCamera>(); });
		Assert.Equal(60f, tall.fieldOfView, 3);

		Screen.SetResolution(768, 1024, true);
		Camera squarer = null;
		EngineHost.Build(() => { squarer = new GameObject("IntroCamera").AddComponent<Camera>(); squarer.fieldOfView = 60f; squarer.gameObject.AddComponent<IntroCamera>(); });
		Assert.Equal(60f / 1.775f * 4f / 3f, squarer.fieldOfView, 3);
	}

	[Fact]
	public void BoneTransform_FollowsThePathByName_NothingForABrokenPath()
	{
		TestScene.New();
		Transform rig = new GameObject("Rig").transform;
		Transform spine = new GameObject("Spine").transform;
		Transform hand = new GameObject("Hand").transform;
		Transform decoy = new GameObject("Hand").transform;
		spine.parent = rig;
		decoy.parent = rig;
		hand.parent = spine;

		Assert.Same(hand, BoneTransform.SearchTransformWithPath(rig, "Spine/Hand"));
		Assert.Same(decoy, BoneTransform.SearchTransformWithPath(rig, "Hand"));
		Assert.Null(BoneTransform.SearchTransformWithPath(rig, "Spine/Foot"));
		Assert.Null(BoneTransform.SearchTransformWithPath(rig, ""));

		BoneTransform bone = new BoneTransform { bonePath = "Spine/Hand" };
		bone.Animator = rig;
		Assert.Same(hand, bone.transform);
	}
}

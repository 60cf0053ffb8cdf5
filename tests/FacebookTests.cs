using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	static FacebookUser User(string name)
	{
		return new FacebookUser(new Dictionary<string, object> { { "id", name + "-id" }, { "name", name } });
	}

	[Fact]
	public void Login_Offline_StaysLoggedOut_AndShowsTheNetworkDialog()
	{
		UIManager manager = TestScene.NewUIManager();
		FacebookManager.facebookInit();
		FacebookManager.Login();

		Assert.False(FacebookManager.IsLoggedIn);
		DialogPopup dialog = (DialogPopup)UIManager.GetByOpen(UIScreens.DialogPopup);
		Assert.Same(dialog, manager.CurrentScreen);
		Assert.Equal("Please check your network connection and try again.", dialog.content.text);
		Assert.Equal("OK", dialog.okLabel.text);
	}

	[Fact]
	public void InviteState_NewInvitablesStartAt0_BoundFriendsCountAsAccepted_InviteAndClaimAreSaved()
	{
		TestScene.New();
		FacebookManager.InviteState = new Dictionary<string, int>();
		FacebookManager.InvitableFriends.Clear();
		FacebookManager.Friends.Clear();
		FacebookManager.InvitableFriends.Add(User("Cara"));
		FacebookManager.Friends.Add(User("Ann"));
		CustomPlayerPrefs.SetString(FacebookManager.INVITE_STATE, "{\"Ann\":1,\"Bob\":3}");

		FacebookManager.LoadInviteStateData();
		Assert.Equal(new Dictionary<string, int> { { "Ann", 2 }, { "Bob", 3 }, { "Cara", 0 } }, FacebookManager.InviteState);
		Assert.Equal(2, FacebookManager.GetRewardNum());

		FacebookManager.SendInviteToFriend("Cara");
		FacebookManager.SendInviteToFriend("Dave");
		FacebookManager.InviteState = new Dictionary<string, int>();
		FacebookManager.LoadInviteStateData();
		Assert.Equal(1, FacebookManager.InviteState["Cara"]);
		Assert.False(FacebookManager.InviteState.ContainsKey("Dave"));
		FacebookManager.RemoveInviteToFriend("Cara");
		Assert.Equal(3, FacebookManager.GetRewardNum());
	}
}

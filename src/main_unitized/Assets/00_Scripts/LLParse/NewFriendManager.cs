using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends lists that the game server sends (LLParseFriendManager): the player's friends of the platform, the
/// recommended players and the best players of each node.
/// The server is not reachable here, so no list comes and they stay empty.
/// </summary>
public class NewFriendManager : SingletonMonoBehaviour<NewFriendManager>
{
	public static event Action GetRecommendEvend;

	private List<NewFriendUser> threeSidesFriends = new List<NewFriendUser>();
	private List<NewFriendUser> recommendFriends = new List<NewFriendUser>();
	private Dictionary<int, List<NewFriendUser>> nodeFriends = new Dictionary<int, List<NewFriendUser>>();

	public void GetThreeSidesFriendData(object[] dicList)
	{
		threeSidesFriends = ReadUsers(dicList);
	}

	public void GetRecommendFriendData(object[] dicList)
	{
		recommendFriends = ReadUsers(dicList);
		if (GetRecommendEvend != null)
		{
			GetRecommendEvend();
		}
	}

	public void GetNodeFriendData(object[] dicList, int node)
	{
		nodeFriends[node] = ReadUsers(dicList);
	}

	public void ClearRecommendFriend()
	{
		recommendFriends.Clear();
	}

	public bool HasNodefriends(int node)
	{
		return nodeFriends.ContainsKey(node) && nodeFriends[node].Count > 0;
	}

	public List<PlayerInfo> GetGameStarFriends(int node, int count)
	{
		List<PlayerInfo> players = new List<PlayerInfo>();
		if (nodeFriends.ContainsKey(node))
		{
			foreach (NewFriendUser user in nodeFriends[node])
			{
				if (players.Count == count)
				{
					break;
				}
				PlayerInfo info = new PlayerInfo();
				info.NewUser = user;
				players.Add(info);
			}
		}
		return players;
	}

	// the platform friends first, then the recommended players
	public List<PlayerInfo> GetGameOverFriends(int maxCount)
	{
		List<PlayerInfo> players = new List<PlayerInfo>();
		foreach (NewFriendUser user in threeSidesFriends)
		{
			if (players.Count < maxCount)
			{
				PlayerInfo info = new PlayerInfo();
				info.NewUser = user;
				players.Add(info);
			}
		}
		foreach (NewFriendUser user in recommendFriends)
		{
			if (players.Count < maxCount)
			{
				PlayerInfo info = new PlayerInfo();
				info.RecommendUser = user;
				players.Add(info);
			}
		}
		return players;
	}

	public Texture GetDefaultAvatar()
	{
		return new NewFriendUser().GetDefaultAvatar();
	}

	// best score first
	private static List<NewFriendUser> ReadUsers(object[] dicList)
	{
		List<NewFriendUser> users = new List<NewFriendUser>();
		foreach (object entry in dicList)
		{
			Dictionary<string, object> data = (Dictionary<string, object>)entry;
			NewFriendUser user = new NewFriendUser();
			user.FriendUserId = Read(data, "userId");
			user.FriendId = Read(data, "fbId");
			user.FriendName = Read(data, "nick");
			user.FriendIconUrl = Read(data, "head");
			user.TopScore = Convert.ToInt32(Read(data, "topScore") ?? "0");
			user.AvailableNode = Convert.ToInt32(Read(data, "availableNode") ?? "0");
			users.Add(user);
		}
		users.Sort((a, b) => b.TopScore.CompareTo(a.TopScore));
		return users;
	}

	private static string Read(Dictionary<string, object> data, string key)
	{
		object value;
		return data.TryGetValue(key, out value) && value != null ? value.ToString() : null;
	}
}

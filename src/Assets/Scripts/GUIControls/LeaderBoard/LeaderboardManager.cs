using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The player's scoreboard: the player and the Parse friends that have progress (LLParseManager.ParseFriends).
// The Parse server is not reachable here, so no friend comes and the player stands alone.
public class LeaderboardManager : SingletonMonoBehaviour<LeaderboardManager>
{
    public class GoalUser
    {
        public User user;
        public int topScore;
    }

    public static event Action OnScoreBoardChanged;

    private readonly Player player = new Player();
    private List<User> friends = new List<User>();

    public User Player
    {
        get { return player; }
    }

    public Texture DefaultAvatar
    {
        get { return User.DefaultAvatar; }
    }

    public List<User> FriendBoard
    {
        get
        {
            List<User> board = new List<User>(friends);
            board.Insert(0, player);
            return board;
        }
    }

    public List<User> FriendsScores
    {
        get { return FriendBoard.OrderByDescending(t => t.TopScore).ToList(); }
    }

    // the friend whose high score is the next to beat, or the player when none is left
    public GoalUser GoalReachedUser
    {
        get
        {
            GoalUser goal = new GoalUser();
            goal.user = GetNextUserFromScoreBoard(player.TopScore) ?? player;
            goal.topScore = goal.user.TopScore;
            return goal;
        }
    }

    void OnEnable()
    {
        LLParseManager.OnCacheUpdated += UpdateScoreBoard;
        LLParseManager.OnLogoutEvent += UpdateScoreBoard;
    }

    void OnDisable()
    {
        LLParseManager.OnCacheUpdated -= UpdateScoreBoard;
        LLParseManager.OnLogoutEvent -= UpdateScoreBoard;
    }

    public void UpdateScoreBoard()
    {
        friends = LLParseManager.Instance.ParseFriends.FindAll(t => t.Prefs.Count > 0).ConvertAll(t => (User)new LeaderboardUser(t));

        if (OnScoreBoardChanged != null)
        {
            OnScoreBoardChanged();
        }
    }

    // the friend with the lowest top score above the given score
    public User GetNextUserFromScoreBoard(int score)
    {
        User next = null;
        foreach (User user in friends)
        {
            if (user.TopScore > score && (next == null || user.TopScore < next.TopScore))
            {
                next = user;
            }
        }
        return next;
    }

    public int GetUserPositionFromScoreBoard(User user)
    {
        return FriendsScores.IndexOf(user) + 1;
    }

    // the users whose furthest node is this one, best score first
    public List<User> GetNeighbours(int node, bool includePlayer)
    {
        return FriendsScores.FindAll(t => t.MaxNode == node && (includePlayer || t != player));
    }

    // the users by stars collected in the zone, most first; the player first among equals
    public List<User> GetZoneKings(int zone)
    {
        List<User> board = FriendBoard;
        foreach (User user in board)
        {
            user.GetZoneStarsCount(zone, true);
        }
        return board.OrderByDescending(t => t.GetZoneStarsCount(zone)).ToList();
    }
}

/*
 * Wraps one list entry drawn from one of four sources: a leaderboard User, an invitable
 * FacebookUser, or a NewFriendUser as a new or recommended friend. Each setter also sets
 * currentType to match, so whichever source is assigned last decides the type.
 */
using UnityEngine;


public class PlayerInfo
{
    public PlayerTpye currentType;

    private User playerUser;
    private FacebookUser fbUser;
    private NewFriendUser newUser;
    private NewFriendUser recommendUser;

    
	public User PlayerUser
	{
		get{return playerUser;}
		set{
			playerUser = value;
			currentType = PlayerTpye.RankFriend;				
		}
		
	}

	public FacebookUser FBUser
	{
		get{return fbUser;}
		set{
			fbUser = value;
			currentType = PlayerTpye.InivteFriend;
			
		}
	}

    public NewFriendUser NewUser
    {
        get { return newUser; }
        set
        {
            newUser = value;
            currentType = PlayerTpye.NewFriend;
        }
    }


    public NewFriendUser RecommendUser
    {
        get { return recommendUser; }
        set
        {
            recommendUser = value;
            currentType = PlayerTpye.RecommendFriend;
        }
    }

	/// <summary>
	/// Name lookup prefers NewUser, then PlayerUser, then FBUser, and returns an empty string when
	/// none is set; RecommendUser is not consulted.
	/// </summary>
	public string PlayerName
	{

		get{
            if (NewUser != null)
            {
                return NewUser.FriendName;
            } 
            else if (PlayerUser != null)
            {
			    return PlayerUser.Name;
            }
            else if (FBUser != null)
            {
			    return FBUser.userName;
            }
		    return string.Empty;
		}
		
	}
  
}

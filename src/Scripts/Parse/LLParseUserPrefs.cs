using System.Collections.Generic;
using MiniJSON;

// a player's progress on one device, kept as a Parse object of the class "PlayerPrefs"
public class LLParseUserPrefs : LLParseObject
{
    public string DeviceID;

    public float Energy;
    public int Coins;
    public int Gems;
    public int TopScore;
    public int GlobalScore;
    public int CurrentNode;
    public int CurrentZone;
    public int MaxNode;
    public int MaxZone;
    public GunID PrefOutfit;
    public Dictionary<int, int> PrefZoneKeys = new Dictionary<int, int>();
    public string NodesScores;
    public string CollectedRewards;
    public List<string> Missions = new List<string>();
    public List<string> Achievements = new List<string>();
    public List<string> Guns = new List<string>();
    public List<Dictionary<string, int>> Boosters = new List<Dictionary<string, int>>();
    public List<Dictionary<string, int>> Abilities = new List<Dictionary<string, int>>();
    public bool DoubleCoins;
    public bool IsStartBonusesAlreadyGiven;
    public bool FirstFlowChunksCompleted;

    public string ZoneKeys
    {
        get { return Json.Serialize(PrefZoneKeys); }
    }
}

using System;

// a node's reward as the node rewards table gives it in JSON
[Serializable]
public class CompleteNodeRewardData
{
	public NodeRewardType type;
	public int amount;
	public bool isMysteryBox;
	public string icon;
}

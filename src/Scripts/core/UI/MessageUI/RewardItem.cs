using System.Collections.Generic;

public class RewardItem
{
    public string id;
    public string type;
    public string title;
    public string contentText;
    public string startTime;
    public string award;
    public Dictionary<string, string> awardContent = new Dictionary<string, string>();
    public RankData content;
}

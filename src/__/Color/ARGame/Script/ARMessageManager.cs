using UnityEngine;

// The AR game's ranking server: not reached here, a submitted score stays local.
public class ARMessageManager : MonoBehaviour
{
    private static ARMessageManager instance;

    public static ARMessageManager Instance
    {
        get { return ARMessageManager.instance; }
    }

    private void Awake()
    {
        ARMessageManager.instance = this;
    }

    // the ranking server is not reached: the score stays local
    public void SubmitScoreData(int score, int rankingType)
    {
        Debug.Log("ARMessageManager: ranking " + rankingType + " is offline, score " + score + " not submitted");
    }
}

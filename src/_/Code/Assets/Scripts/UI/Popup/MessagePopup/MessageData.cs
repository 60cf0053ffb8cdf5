/*
 * Singleton holder whose Instance is set in Start, so it reads null before Start runs. GetData has
 * no body.
 */
using UnityEngine;

public class MessageDataManager : MonoBehaviour
{
    static MessageDataManager instance;
    public static MessageDataManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Start()
    {
        instance = this.transform.GetComponent<MessageDataManager>();
    }


    public void GetData()
    {

    }
}

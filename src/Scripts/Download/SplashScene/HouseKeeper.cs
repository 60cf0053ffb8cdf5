/*
 * Keeps one object alive across scene loads that routes the SDK login user id into user-data
 * loading. Awake turns off multi-touch, subscribes OnUserLoginSuccess to the login event and reads
 * saved play data. On login, the handler loads user data, downloads online settings, then sends
 * gift and phone-number state requests. SetRandomID makes a local id only while the stored id is
 * "0".
 */
using System;
using UnityEngine;

[System.Serializable]
public class ProductData
{
    public double price;
    public string priceCurrencyCode;
    public string priceDesc;
    public string productId;
    public string title;
    public string description;
}

public class HouseKeeper : MonoBehaviour
{
    void Awake()
    {
        Input.multiTouchEnabled = false;
        // The object outlives scene changes, so its login subscription stays active.
        DontDestroyOnLoad(gameObject);
        IAPManager.onGetUserId += OnUserLoginSuccess;

        OnLineSetting.instance.ReadPlayData();
        Debug.Log("HouseKeeper - end");
    }

    //设置用户ID（这里先随机一个，需要服务器数据更新）
    public void SetRandomID()
    {
        if (LLParseManagerOURS.Instance.UserIdStr == "0")
        {
            string str = string.Empty;
            for (int i = 0; i < 8; i++)
            {
                // Range(1, 10) on ints excludes 10, so every digit is 1–9, giving ids such as
                // "48217593".
                str += UnityEngine.Random.Range(1, 10).ToString();
            }

            LLParseManagerOURS.Instance.UserIdStr = str;
            // The name uses "Player" with no underscore, unlike the login path's "Player_".
            LLParseManagerOURS.Instance.GetUserData(LLParseManagerOURS.Instance.UserIdStr, "Player" + LLParseManagerOURS.Instance.UserIdStr);
            Debug.Log("SetRandomID userId = " + str);

        }

    }

    void Start()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {


    }

    #region SDK 登录回调方法
    //设置userid，SDK登录成功时事件
    void OnUserLoginSuccess(string user)
    {
        // If any step throws, the later steps are skipped without any log.
        try
        {
            string userId = user;
            string userName = "Player_" + user;
            Debug.Log("OnUserLoginSuccess SDK UserId = " + userId);
            LLParseManagerOURS.Instance.GetUserData(userId, userName);
            Debug.Log("OnUserLoginSuccess LLParseManagerOURS.Instance.userId = " + LLParseManagerOURS.Instance.userid);

            //数据从服务器下载、加载到本地
            OnLineSetting.instance.DownloadNow(userId);

            LLParseManagerOURS.Instance.SendGiftRequest();
            LLParseManagerOURS.Instance.RequestSumbitPhoneNumberState();
        }
        catch (System.Exception)
        {

        }


    }
    #endregion

}

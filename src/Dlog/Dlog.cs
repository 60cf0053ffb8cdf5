/*
 * Holds the analytics keys and page-tracking state used for event logging, plus a scheme that
 * turns a reason string into a 32-bit code. EnterPage and ExitPage share CE_CurPage and
 * CE_PrevPageTime. Entering a page first closes the current one, which sends SkyNet a StayTime
 * event with the whole seconds spent there. GetHashInt hashes the page name plus an extra message
 * with MD5, keeps the first four bytes as an int and resolves aliases through MF_SameReasons.
 * IsKnownReason, IsInitReason and IsIngoreReason then check such codes against fixed lists.
 */
using System;
using System.Collections.Generic;

public class Dlog
{

    //------------ Const Key Line -------------------
    public const string E_GameOver = "GameOver";
    public const string E_GameStart = "GameStart";
    public const string P_UseBullet = "UseBullet";
    public const string P_BuyBullet = "BuyBullet";
    public const string P_HitItemPrefix = "HitItem_";

    public static string E_Click = "Click";
    public static string E_Death = "Death";
    public static string E_StayTime = "StayTime";                   //          游戏界面内停留时间
    public static string E_ExitGame = "ExitGame";
    public static string E_Achievement = "Achievement";
    public static string E_Buy = "Buy";
    public static string E_LevelUp = "LevelUp";
    public static string E_LoadingOver = "LoadingOver";

    public static string P_MainMenu = "MainMenu";
    public static string P_InGame = "InGame";
    public static string P_DrawBoxs = "DrawBox";
    public static string P_Summary = "Summary";
    public static string P_SettingPage = "SettingPage";
    public static string P_FriendPage = "FriendPage";
    public static string P_RankPage = "RankPage";
    public static string P_GliderPage = "GliderPage";
    public static string P_RiderPage = "RiderPage";
    public static string P_ShopPage = "ShopPage";
    public static string P_PausePage = "PausePage";
    public static string P_SaveMePage = "SaveMePage";           //玩家复活页面
    public static string P_AchievementPage = "AchievementPage";
    public static string P_Rider = "Rider";
    public static string P_Glider = "Glider";
    public static string P_Time = "Time";

    public static string V_Setting = "Setting";
    public static string V_Glider = "Glider";
    public static string V_Rider = "Rider";
    public static string V_Store = "Store";
    public static string V_Attack = "Attack";
    public static string V_Boost = "Boost";
    public static string V_Pause = "Pause";
    public static string V_OnceDrawButton = "OnceDrawButton";
    public static string V_TenDrawButton = "TenDrawButton";
    public static string V_RankButton = "RankButton";
    public static string V_Strengthen = "Strengthen";
    public static string V_Replay = "Replay";
    public static string V_Back = "Back";
    public static string V_Nick = "Nick";               //游戏内设置姓名
    public static string V_Signin = "Signin";           //玩家主页签到功能
    public static string V_Gift = "Gift";
    public static string V_NewPlayerReward = "NewPlayerReward";     //新手礼包
    public static string V_Achievement = "Achievement";             //成就

    public static double LoadingTime = 0;                           // 载入耗时
                                                                    //------------ Const Key Line -------------------

    public static int MF_Type_Coin = 1;                 // 金币
    public static int MF_Type_Crystal = 2;              // 钻石
    /// <summary>
    /// Text that GetHashInt appends after the page name, or hashes alone when MF_R_AddPageMsg is
    /// false.
    /// </summary>
    public static string MF_R_AnotherMsg = "";          // 其他消息
    public static bool MF_R_AddPageMsg = true;          // 添加页面信息

    /// <summary>
    /// The two codes IsInitReason matches; both are also the first two entries of
    /// MF_KnownReasonsMD5.
    /// </summary>
    public static int MF_R_InitReason1 = -1273949779;
    public static int MF_R_InitReason2 = -645128748;

    public static int[] MF_KnownReasonsMD5 = new int[]  // 详细原因列表
    {
        MF_R_InitReason1,
        MF_R_InitReason2, 
		-1366494722,
		-328896769,
		69960917,
		-568721152,
		1651624232,
		1895342079,
		-973814549,
		-1961971529,
		-226651127,
		1669061268,
		1737811694,
		-994874352,
		469489681,
		968402961,
		-1667558694,
		-1604841308,
		-590776635,
		1418724262,
		-671907877,
		-504772377,
		1837839753,
		-1238583937,
		1475887782,
		-1332444987,
		328585085,
		-924028495,
		-1505514109
    };

    /// <summary>
    /// IsKnownReason hashes each string here the same way GetHashInt does and compares the result,
    /// so an empty array adds no matches.
    /// </summary>
    public static string[] MF_KnownReasonsString =  // 详细原因列表（未加密版本）
    {

    };

    /// <summary>
    /// Alias table from one reason code to another; its single entry points to a code that is also
    /// in MF_KnownReasonsMD5.
    /// </summary>
    public static Dictionary<int, int> MF_SameReasons = new Dictionary<int, int>
    {
        {-1618020989, -671907877},
    };

    /// <summary>
    /// Returns the mapped code when reason is a key of MF_SameReasons and the input unchanged
    /// otherwise: -1618020989 gives -671907877, while 5 gives 5.
    /// </summary>
    public static int GetSameRootReason(int reason)
    {
        foreach (int fromReason in MF_SameReasons.Keys)
        {
            if (reason == fromReason)
            {
                return MF_SameReasons[fromReason];
            }
        }

        return reason;
    }

    public static bool IsInitReason(int reason)
    {
        if (reason == MF_R_InitReason1 || reason == MF_R_InitReason2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Matches a single fixed code, which also appears in MF_KnownReasonsMD5.
    /// </summary>
    public static bool IsIngoreReason(int reason)
    {
        if (reason == -1604841308)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True if reason equals the hash of any string in MF_KnownReasonsString or any entry of
    /// MF_KnownReasonsMD5; both loops run to the end even after a match.
    /// </summary>
    public static bool IsKnownReason(int reason)
    {
        bool ret = false;

        foreach (string value in MF_KnownReasonsString)
        {
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
            Int32 result = BitConverter.ToInt32(hash, 0);

            if (result == reason)
            {
                ret = true;
            }
        }

        foreach (int known in MF_KnownReasonsMD5)
        {
            if (known == reason)
            {
                ret = true;
            }
        }

        return ret;
    }

    public static int GetHashInt()
    {
        string reasonString = "";

        if (MF_R_AddPageMsg)
        {
            // With CE_CurPage "InGame" and an empty extra message, the hashed text is just
            // "InGame".
            reasonString = CE_CurPage + MF_R_AnotherMsg;
        }
        else
        {
            reasonString = MF_R_AnotherMsg;
        }

        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(reasonString));
        Int32 result = BitConverter.ToInt32(hash, 0);
        // Aliases are resolved after hashing, so callers get the root code that the known lists
        // hold.
        result = GetSameRootReason(result);
        return result;
    }

    //=====[ Client Event ]========================================================
    public static string CE_CurPage = "";
    public static string CE_PrevPage = "";
    /// <summary>
    /// Seconds since midnight when the current page was entered; ExitPage subtracts it from the
    /// time of day at exit.
    /// </summary>
    public static double CE_PrevPageTime = 0;
    public static string RF_ExtStr1 = "";

    public static void EnterPage(string str)
    {
        if (CE_CurPage != "")
        {
            // The previous page's StayTime event is sent before the timer is reset below.
            ExitPage(CE_CurPage);
        }

        CE_CurPage = str;
        SkyNet.SetGamePageString(str, "");
        CE_PrevPageTime = DateTime.Now.TimeOfDay.TotalSeconds;
    }

    public static void ExitPage(string str)
    {
        // An empty name reports nothing and leaves the current page and the timer unchanged.
        if (str == string.Empty)
        {
            return;
        }

        CE_PrevPage = str;
        CE_CurPage = "";
        // The stay is cast to int, so 12.9 seconds is reported as the string "12".
        SkyNet.OnDlogCustomEvent(Dlog.E_StayTime, CE_PrevPage, "" + (int) (DateTime.Now.TimeOfDay.TotalSeconds - CE_PrevPageTime));
    }
}

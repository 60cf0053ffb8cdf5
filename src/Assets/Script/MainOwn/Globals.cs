/*
 * Holds compile-time constants shared across the game: debug switches, server endpoints for game
 * requests and icon uploads, the app's display name, a sample settings text, and social page and
 * share links. Because these are const, each value is copied into every caller when it is
 * compiled, so changing one needs a rebuild of the code that reads it.
 */
using UnityEngine;

public class Globals {

    public const bool DEBUG = false;


    public const bool DEBUG_ONLINE_SETTINGS = false;

    public const bool DEBUG_AD_VIDEO = false;

    public const bool DEBUG_API = false;
        
	

    public const string BASE_URL = "http://203.0.113.10:18086/game/";    
    public const string ICON_BASE_URL = "http://203.0.113.10:18086/global/upload/";
    public const string APP_NAME = "Buddyman Run";
	public const string URL = "readConfig";
    public const bool DEBUG_OVERRIDE_ONLINE_SETTINGS_URL = false;
    /// <summary>
    /// Settings text laid out as one bracketed key per line, each followed by its value; list
    /// values such as the super gift entry are separated by semicolons.
    /// </summary>
    public const string fakeOnlineSettings = "efe40d19b11ddd485b4188664e9969f4bc89de0d\n[latestversion] 1.7.4\n[IsDebugBuy] true \n\n\n[IsIosSetting] true \n\n\n[in_app_super_gift] 12000;10;12\n[offerwall_number_of_offers] 4";

    //=============social=============================
    public const string FACEBOOK_FANS_PAGE = "https://www.facebook.com/example-fan-page/?fref=ts";
    public const string GOOGLE_APP_PAGE = "";
    public const string RATE_US = "";
    public const string SHARE_LINK = "https://www.facebook.com/example-fan-page/?fref=ts";
    public const string FACEBOOK_SHARE_PIC_LINK = "http://dl.cdn.example/global/img/6D0FCF29-9302-4ABA-8C6C-66DE45AF34EB.png";
    public const string FACEBOOK_SHARE_PIC_LINK2 = "http://dl.cdn.example/global/img/6D0FCF29-9302-4ABA-8C6C-66DE45AF34EB.png";
    public const string SHARE_TO_LINK1 = "http://spm.mobgi.com/track/common?acid=744&clickid={0}";
    public const string SHARE_TO_LINK2 = "http://spm.mobgi.com/track/common?acid=751&clickid={0}";

    public static void DebugError(string _debug)
    {
    }
}

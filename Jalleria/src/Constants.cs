/*
 * Holds app-wide constant values: service base addresses, a named HttpClient key, third-party API
 * keys, account names, a local-storage key, contact and store links, and the table of supported UI
 * languages. Every member is static, so callers read it through the class without creating an
 * instance.
 */
using Jalleria.Common;
using Jalleria.Resources;

namespace Jalleria;

public class Constants
{
    // Base urls
    public const string BASE_URL = "https://portal.example/";
    /// <summary>
    /// Built from BASE_URL at compile time, so changing BASE_URL moves this endpoint too; both are
    /// const and are copied into any assembly that uses them.
    /// </summary>
    public const string PUBLIC_API_URL = BASE_URL + "api.aspx";
    public const string MOBILE_API_URL = "https://mobile-api.example/";
    public const string MY_JALLERIA_WEB_APP_URL = "https://webapp.example/";
    /// <summary>
    /// Named HttpClient for the mobile API, registered in MauiProgram.
    /// </summary>
    public const string ApiClientName = "MobileApi";

    // Google API keys
    public const string Key_GoogleMapsIOS = "YOUR_GOOGLE_MAPS_IOS_KEY";
    public const string Key_GoogleMapsAndroid = "YOUR_GOOGLE_MAPS_ANDROID_KEY";

    // Api constants
    public const string DISCOVER_API_URL = "https://apis.discover.com/";
    public const string DISCOVER_API_APIKEY = "YOUR_DISCOVER_API_KEY";
    public const string DISCOVER_API_SHARESECRET = "YOUR_DISCOVER_SHARED_SECRET";
    public const string DISCOVER_API_XDFSAPIPLAN = "X-DFS-API-PLAN";
    public const string ZALLAZO_API_URL = "https://sms.example/";

    // DCILOUNGES user name
    public const string DCILOUNGES = "DCILOUNGES";
    public const string DCILOUNGES_PROD = "DCILOUNGES_PROD";

    // LocalStorage keys
    public const string Key_Language = "language";

    // OneSignal key
    public const string Key_OneSignal = "YOUR_ONESIGNAL_APP_ID";

    /// <summary>
    /// Maps a language code to its LanguageItem, and each key repeats the item's first constructor
    /// argument. The display names are read from AppResources once, when the class is first
    /// initialized. The field is static but neither readonly nor const, so it can be replaced or
    /// changed at runtime.
    /// </summary>
    public static Dictionary<string, LanguageItem> Languages = new Dictionary<string, LanguageItem> {
        { "MK", new LanguageItem("MK", "flag_mk.png", "flag_drop_mk_svg.svg", AppResources.lng_mk, 1) },
        { "SQ", new LanguageItem("SQ", "flag_sq.png", "flag_drop_sq_svg.svg", AppResources.lng_sq, 2) },
    };

    // Communication constants
    public const string STANDING_ORDER_EMAIL = "orders@issuer.example";
	public const string STANDING_ORDER_SUBJECT = "Барање за траен налог";

	// Memberships constants
	public const double EURO = 61.99;

	// Jalleria urls
	public const string MY_JALLERIA_URL = "https://cards.example/Apply/Step1/37";
	public const string APPLY_URL = "https://apply.example/classic-card";
	public const string CHANGE_PERSONAL_DATA_URL = "https://apply.example/update-user-info";

	// Avis urls
	public const string AVIS_URL = "https://www.avis.com/en/association/A511800";

	// Priority Pass urls
	public const string PRIORITY_PASS_LOGIN = "https://prioritypass.com/cybero/login";

	// App store urls
	public const string GOOGLE_PLAYSTORE_URI = "https://play.google.com/store/apps/details?id=com.example.mobapp&hl=en_US";
	public const string APPLESTORE_URI = "https://apps.apple.com/us/app/card-app/id0000000000#?platform=iphone";
}

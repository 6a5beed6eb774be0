/*
 * Gathers app-wide settings: identifiers, preference keys, resource paths, flow action and view
 * names, store and ad location setup, and per-activity lookup tables. Most entries are const, so
 * their values are compiled into the code that uses them. The Chartboost locations, the pack list
 * and the lookup dictionaries are static fields built when the class is first used. eActivityType
 * also fixes how saved creations record their kind.
 */
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;

public class GameConstants
{
#region Constants

    // App ID for Social.
    public const string APP_ID = "com.telratia.EvmevanJewelryParty";
    
	public const string PRIVACY_POLICY_URL = "http://www.studio.example/?p=privacy&hide_topbar=yes";
    public const string SUPPORT_EMAIL = "support@studio.example";
    public const string DATA_SERVER_CLIENT_APP_NAME = "EvmevanJewelryParty";
    public const string FACEBOOK_PUBLISH_ID = "YOUR_FACEBOOK_APP_ID";
    public const string PARSE_PREFAB_PATH = "Prefabs/Parse/ParseProdInitializerObject";

    /// <summary>
    /// Because this is a const bool, code that branches on it is settled at compile time.
    /// </summary>
    public const bool PARENTS_PAGE_ENABLED = false;

    public const string STORE_KEY = "YOUR_STORE_PUBLIC_KEY";
	
	// More Apps Buttons
	public const string MORE_APPS_LOCATION_MAIN_MENU = "MainMenu";
	public const string MORE_APPS_LOCATION_IN_GAME = "InGame";
	public const string MORE_APPS_BUTTON_IN_GAME_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonInGame";
	public const string MORE_APPS_BUTTON_MAIN_MENU_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonMainMenu";
	
	// Rate This App
	public const int	RATE_THIS_APP_LAUNCH_COUNT_BEFORE_PROMPT 	= 3;
	public const string MAIN_MENU_BUDGE_ANNOUNCEMENT_FREQUENCY_KEY = "MainMenuBudgeAnnouncementFrequency";
	public const int	MAIN_MENU_BUDGE_ANNOUNCEMENT_FREQUENCY_VALUE = 10;
	public const string RATE_THIS_APP_FREQUENCY_KEY = "RateThisAppFrequency";


    //Jewelry Box
    public const string JEWELRY_BOX_USE_FRONT_CAMERA_DEFAULT_KEY = "{0}FrontCamera";
    public const bool JEWELRY_BOX_USE_FRONT_CAMERA_DEFAULT_VALUE = true;

    //Store
    public const string ALL_PACKS = "UnlockEverything";
    public const string STORE_SHOW_PRICES = "Store_ShowPrices";
    public const string STORE_SHOW_PRICE_COUNTRIES = "Store_ShowPriceCountries";

    /// <summary>
    /// Created through the Chartboost SDK when GameConstants is first used, unlike the const
    /// entries.
    /// </summary>
    public static CBLocation CHARTBOOST_LOCATION_LAUNCH = CBLocation.locationFromName( "CJP_Launch" );
    public static CBLocation CHARTBOOST_LOCATION_MAIN_MENU = CBLocation.locationFromName( "CJP_MainMenu" );
    
    /// <summary>
    /// Static and not readonly, so other code can switch the age gate on or off at run time.
    /// </summary>
    public static bool AGE_GATE_ENABLED = false;
    /// <summary>
    /// readonly fixes only the list reference, so the list's contents can still be changed.
    /// </summary>
    public static readonly List<PackDefinitionData> PAID_PACKS = new List<PackDefinitionData>() {
                                PackDefinitionData.NecklacePack,
                                PackDefinitionData.EarringsPack,
                                PackDefinitionData.HeadbandPack };

#endregion Constants

#region Enumerators
    public enum eRestrictionType
    {
        KIDS = 0,
        PARENTS = 1
    }

    /// <summary>
    /// Member names are written to each creation's data file and parsed back by name, so renaming a
    /// member breaks loading of existing saves. NECKLACE, the first member, is the default type
    /// when none is given.
    /// </summary>
    public enum eActivityType
    {
        NECKLACE,
        HEADBAND,
        EARRINGS,
        BRACELET
    }

    /// <summary>
    /// Holds one entry for each of the four activity types, so a lookup with any eActivityType
    /// finds a value.
    /// </summary>
    public static readonly Dictionary<eActivityType, string> REWARD_KEYS = new Dictionary<eActivityType, string>()
     {
         {eActivityType.NECKLACE, "Necklace"},
         {eActivityType.HEADBAND, "Headband"},
         {eActivityType.EARRINGS, "Earrings"},
         {eActivityType.BRACELET, "Bracelet"}
     };
#endregion Enumerators

    /// <summary>
    /// Also covers all four activity types, each with three colours plus a true flag; the colour
    /// components are written on a 0 to 255 scale and passed to Palette as given.
    /// </summary>
    public static readonly Dictionary<eActivityType, Palette> ACTIVITY_COLOURS = new Dictionary<eActivityType, Palette>()
     {
         { eActivityType.NECKLACE, new Palette( new Color( 116f, 202f,  242f, 255f),
                                                new Color( 66f,  162f,  206f, 255f),
                                                new Color( 25f,  113f,  154f, 255f),
                                                true)},
         { eActivityType.HEADBAND, new Palette( new Color( 255f, 169f,  205f, 255f),
                                                new Color( 228f,  115f, 162f, 255f),
                                                new Color( 193f,   65f, 119f, 255f),
                                                true)},
         { eActivityType.EARRINGS, new Palette( new Color( 255f, 151f,   71f, 255f),
                                                new Color( 227f,  99f,    0f, 255f),
                                                new Color( 188f,  81f,    0f, 255f),
                                                true)},
         { eActivityType.BRACELET, new Palette( new Color(  68f, 227f,  116f, 255f),
                                                new Color(   0f, 163f,   57f, 255f),
                                                new Color(   0f, 118f,   36f, 255f),
                                                true) }
     };

    // In-Game Flow Actions
    public const string FLOW_ACTION_GO_TO_MAIN_MENU = "GO_TO_MAIN_MENU";
    public const string FLOW_ACTION_GO_TO_JEWELRY_RENDER = "GO_TO_RENDER_VIEW";
    public const string FLOW_ACTION_GO_TO_JEWELRY_BOX = "GO_TO_JEWELRY_BOX";
    public const string FLOW_ACTION_GO_TO_PHOTO_MODE = "GO_TO_PHOTO_MODE";
    public const string FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP = "GO_TO_MESSAGE_BOX_POPUP";
    public const string FLOW_ACTION_GO_TO_PAYOFF = "GO_TO_PAYOFF";
    public const string FLOW_ACTION_GO_TO_GALLERY_PHOTO_VIEW = "GO_TO_GALLERY_PHOTO_VIEW";
    public const string FLOW_ACTION_CLOSE = "CLOSE";
    public const string FLOW_ACTION_OK = "OK";
    public const string FLOW_ACTION_CANCEL = "CANCEL";
	public const string FLOW_ACTION_GO_TO_DELETE_PHOTO_POPUP = "GO_TO_DELETE_PHOTO_POPUP";
	public const string FLOW_ACTION_GO_TO_DELETED_PHOTO_POPUP = "GO_TO_DELETED_PHOTO_POPUP";
	public const string FLOW_ACTION_GO_TO_AGE_GATE_POPUP = "GO_TO_AGE_GATE_POPUP";
	public const string FLOW_ACTION_GO_TO_RATE_THIS_APP_POPUP = "GO_TO_RATE_THIS_APP_POPUP";
    public const string FLOW_ACTION_GO_TO_STORE_POPUP = "GO_TO_STORE";
    public const string FLOW_ACTION_GO_TO_BEAD_MAKER = "GO_TO_BEAD_MAKER";
    public const string FLOW_ACTION_GO_TO_FAQ = "GO_TO_FAQ";
    public const string FLOW_ACTION_GO_TO_CREDITS = "GO_TO_CREDITS";
    public const string FLOW_ACTION_GO_TO_SETTINGS = "GO_TO_SETTINGS";

    public const string FLOW_GO_TO_CHARTBOOST_AGE_GATE_POPUP = "GO_TO_CHARTBOOST_AGE_GATE_POPUP";

    /// <summary>
    /// Several view names equal an action value with its GO_TO_ prefix removed, such as STORE,
    /// SETTINGS, MAIN_MENU and DELETE_PHOTO_POPUP.
    /// </summary>
    public const string FLOW_VIEW_STORE = "STORE";
    public const string FLOW_VIEW_STORE_NO_POPUP = "STORE_NO_POPUP";
    public const string FLOW_VIEW_CHAIN = "CHAIN_VIEW";
    public const string FLOW_VIEW_SETTINGS = "SETTINGS";
    public const string ACTIVITY_TYPE_PARAMETER_KEY = "ActivityType";
    public const string PHOTO_MODE_PICTURE_PARAMETER_KEY = "Picture";
    public const string PHOTO_MODE_SHOW_FLASH_KEY = "Flash";
    public const string PHOTO_MODE_DEVICE_CAMERA_KEY = "CameraRoll";
    public const string JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY = "PlaceLatestJewelry";

    public const string FLOW_PARENTS_GALLERY_VIEW_NAME = "PARENT_GALLERY";
    public const string FLOW_KIDS_GALLERY_VIEW_NAME = "KID_GALLERY";
    public const string FLOW_KIDS_GALLERY_PHOTO_VIEW_NAME = "KID_GALLERY_PHOTO_VIEW";
    public const string FLOW_GALLERY_PICTURE_DELETE_POPUP_NAME = "DELETE_PHOTO_POPUP";
    public const string FLOW_GALLERY_PICTURE_DELETED_POPUP_NAME = "DELETED_PHOTO_POPUP";

    public const string FLOW_PARENT_PAGE_VIEW_NAME = "PARENT_PAGE";
    public const string FLOW_PRODUCT_PARAMETER_KEY = "Product";
    public const string FLOW_STORE_FROM_LOCATION_KEY = "StoreFromLocation";
    public const string FLOW_STORE_ITEM_ID_KEY = "StoreItemID";
    public const string FLOW_NEW_CUSTOM_BEAD_CREATED_KEY = "NewCustomBeadCreated";
    public const string FLOW_MAIN_MENU_WAIT_FOR_VO_KEY = "MainMenuWaitForVO";

    public const string FLOW_MAIN_MENU_VIEW_NAME = "MAIN_MENU";

    public const string BEAD_MAKER_SHOW_CHALLENGE_POPUP = "BeadMakerShowChallengePopup";

    public const string EMAIL_SHARING_LINK = "http://studio.example/app_support/jewelry_party/app_redirect.php";

    public const string STAR_ICON_PREFIX = "StarIcon";
    public const string LOCK_ICON_PREFIX = "LockIcon";
    public const string UNREWARDED_ICON_PREFIX = "UnrewardedIcon";
    /// <summary>
    /// Folder paths end in a slash, so a name can be appended directly to form a resource path.
    /// </summary>
    public const string CUSTOM_BEAD_SHAPES_PREFAB_PATH = "Prefabs/GameScene/BeadMakerShapes/";
    public const string ICON_TEXTURE_PATH = "Textures/BeadMakerIcons/";
    public const string BLANK_ID = "Blank";
    public const string REWARD_ITEM_PREFAB_PATH = "Prefabs/GameScene/Beads/StaticBeads/";

    public const float TRAY_SCROLL_VELOCITY = 700;
    
    /// <summary>
    /// These are audio clip names rather than folder paths, unlike the prefab entries above.
    /// </summary>
    public const string MAIN_MENU_MUSIC_PATH = "EVMEVANJP_Music_MM_Music";
    public const string IN_GAME_MUSIC_PATH = "EVMEVANJP_Music_IG_Music";
    public const string PAYOFF_JINGLE_PATH = "EVMEVANJP_JINGLE_PartyAmbience_PayOff";
    public const string CAMERA_FLASH_SFX_PATH = "EVMEVANJP_Photo_SFX_CameraFlash";
}

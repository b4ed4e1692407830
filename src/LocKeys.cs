/*
 * Collects the localization file names and the lookup keys for translated text as public static
 * strings. The string value, not the field name, is what reaches
 * LocalizationManager.GetLocalizedValue, so a value must match an entry in the language files for
 * its text to be found. In the shown code, LocalizationLabels reads the About, Result Screen,
 * Popups and Loading keys.
 */
using UnityEngine;

public class LocKeys : MonoBehaviour {
	/// <summary>
	/// Every member is static, so no instance is needed to read any key.
	/// </summary>
	public LocKeys(){}

	public static string TEST = string.Empty;

	// Languages
	public static string SC_LOC_EN = "SC_Loc_en.json";
	/// <summary>
	/// The language file names share the SC_Loc_ prefix and the .json extension, and differ only in
	/// their two-letter suffix.
	/// </summary>
	public static string SC_LOC_ES = "SC_Loc_es.json";
	public static string SC_LOC_PO = "SC_Loc_po.json";
	public static string SC_LOC_FR = "SC_Loc_fr.json";
	public static string SC_LOC_DE = "SC_Loc_de.json";
	public static string SC_LOC_CS = "SC_Loc_cs.json";
	public static string SC_LOC_CT = "SC_Loc_ct.json";
	public static string SC_LOC_KO = "SC_Loc_ko.json";
	public static string SC_LOC_JP = "SC_Loc_jp.json";

	// Game Menus
	public static string LOADING = "Loading";
	public static string YES = "Yes";
	public static string NO = "No";
	public static string LATER = "Later";

	// Settings menu
	public static string START_ON_2 = "Start on Stage 2";
	/// <summary>
	/// Keys for starting on stages 2 through 5; there is no key for stage 1.
	/// </summary>
	public static string START_ON_3 = "Start on Stage 3";
	public static string START_ON_4 = "Start on Stage 4";
	public static string START_ON_5 = "Start on Stage 5";

	// Story Dialog
	public static string STORY_DIALOG_1_A = "Story Line 1";
	/// <summary>
	/// Story keys are numbered by dialog, with A and B marking two lines of the same dialog. Their
	/// values run from 1 to 12 in order.
	/// </summary>
	public static string STORY_DIALOG_1_B = "Story Line 2"; 
	public static string STORY_DIALOG_2 = "Story Line 3";
	public static string STORY_DIALOG_3_A = "Story Line 4"; 
	public static string STORY_DIALOG_3_B = "Story Line 5";
	public static string STORY_DIALOG_4_A = "Story Line 6";
	public static string STORY_DIALOG_4_B = "Story Line 7";
	public static string STORY_DIALOG_5 = "Story Line 8"; 
	public static string STORY_DIALOG_6 = "Story Line 9";
	public static string STORY_DIALOG_7 = "Story Line 10";
	public static string STORY_DIALOG_8 = "Story Line 11";
	public static string STORY_DIALOG_9 = "Story Line 12"; 

	// Result Screen
    public static string CONTINUE = "Continue";
	public static string SCORE = "Score";
	public static string BEST = "Best";
	public static string SHARE = "Share";
	public static string WATCH_ADD_TO_COINS = "Watch Ad to receive coins";
	public static string RESTORE_PURCHASES = "Restore purchases";
	/// <summary>
	/// Unlike the keys above, this value is a single identifier without spaces. Both styles are
	/// used as keys in this class.
	/// </summary>
	public static string GOLD_SET_NOTIF = "GoldSetNotif";

	// IAP Menus
	public static string UPGRADES_POPUP = "Upgrades Popup";
	public static string COINS_IAP_POPUP = "IAP Coins title";
	public static string TITLE_IAP_POPUP = "IAP Menu title";

	// Translations
	public static string TRANSLATIONS_TITLE = "Translations";
	public static string SKIP = "Skip";

	// Alerts
    public static string GOOGLE_CONNECTION_TITLE = "GoogleConnectionTitle";
    /// <summary>
    /// Alert keys use identifier-style values that match their field names in CamelCase.
    /// </summary>
    public static string RATE_POPUP_TITLE = "RatePopupTitle";
    public static string UNLOCK_NOTIF_TITLE = "UnlockNotifTitle";
    public static string UNLOCK_NOTIF_DESC = "UnlockNotifDesc";

    public static string INVITE_TITLE_TEXT = "InviteTitleText";
	public static string INVITE_MESSAGE_TEXT = "InviteMessageText";
	public static string INVITE_CALL_TO_ACTION = "InviteCallToAction";

	/// <summary>
	/// Keys used around cloud data: error, same-data and loading messages, a choice prompt, and
	/// labels for device and cloud.
	/// </summary>
	public static string CLOUD_DATA_ERROR = "CloudDataError";
	public static string CLOUD_SAME_DATA = "CloudSameData";
	public static string LOADING_CALLBACK = "LoadingCallback";
	public static string CHOOSE_DATA = "ChooseData";
	public static string DEVICE = "Device";
	public static string CLOUD = "Cloud";

	/*
		About
	*/
	public static string HOW_TO_PLAY = "How to play";
	public static string STORY_TITLE = "Story";
	public static string MORE_GAMES = "More games";

	/*
		Unlockables
	*/

	public static string U_FULL_SILVER = "Caster Full Silver Set";
	/// <summary>
	/// Each set has one key per piece (hat, robe, shirt and staff), plus a full-set key above it.
	/// </summary>
	public static string U_SILVER_HAT = "Silver Hat";
	public static string U_SILVER_ROBE = "Silver Robe";
	public static string U_SILVER_SHIRT = "Silver Shirt";
	public static string U_SILVER_STAFF = "Silver Staff";

	public static string U_FULL_GOLD = "Caster Full Gold Set";
	public static string U_GOLD_HAT = "Golden Hat";
	public static string U_GOLD_ROBE = "Golden Robe";
	public static string U_GOLD_SHIRT = "Golden Shirt";
	public static string U_GOLD_STAFF = "Golden Staff";

	public static string U_GOLD_SET_AVAILABLE = "Gold Set Available";

	/// <summary>
	/// Description keys for the two full sets, paired with U_FULL_SILVER and U_FULL_GOLD.
	/// </summary>
	public static string U_FULL_SILVER_DESC = "Full Silver Desc";
	public static string U_FULL_GOLD_DESC = "Full Gold Desc";

	/// <summary>
	/// Keys for purchase options; the third covers both single options together.
	/// </summary>
	public static string U_DOUBLE_COINS = "Double coin drops";
	public static string U_REMOVE_ADS = "Remove Ads";
	public static string U_DOUBLE_AND_REMOVE = "Remove Ads Double coin";

	public static string UNLOCK_RACOON = "Unlock Rocky";
	public static string UNLOCK_WW = "Unlock Fryda";
	public static string UNLOCK_MAGE = "Unlock Tunak";

	/// <summary>
	/// Each difficulty has a title key and a separate _WORD key, and the _WORD values end in Word
	/// to keep the two apart.
	/// </summary>
	public static string DIFFICULTY_EASY = "DifficultyEasy";
	public static string DIFFICULTY_INSANE = "DifficultyInsane";
	public static string DIFFICULTY_HARD = "DifficultyHard";
	public static string DIFFICULTY_EASY_WORD = "DifficultyEasyWord";
	public static string DIFFICULTY_HARD_WORD = "DifficultyHardWord";
	public static string DIFFICULTY_INSANE_WORD = "DifficultyInsaneWord";

	/// <summary>
	/// Each staff has a title key and a matching Desc key.
	/// </summary>
	public static string STAFF_LUCK_TITLE = "StaffLuck";
    public static string STAFF_LUCK_DESC = "StaffLuckDesc";
    
    public static string STAFF_SS_TITLE = "StaffSS";
    public static string STAFF_SS_DESC = "StaffSSDesc";
    
    public static string STAFF_POWER_TITLE = "StaffPower";
    public static string STAFF_POWER_DESC = "StaffPowerDesc";

    /// <summary>
    /// Base jump keys are numbered 5 to 8, the same range as the vertex counts BaseManager sets for
    /// bases 2 to 5.
    /// </summary>
    public static string BASE_JUMP_5 = "BaseJump5";
	public static string BASE_JUMP_6 = "BaseJump6";
	public static string BASE_JUMP_7 = "BaseJump7";
	public static string BASE_JUMP_8 = "BaseJump8";

	public static string UPGRADE_PASIVE_LOOT = "UpgradePasiveLoot";
	public static string UPGRADE_PASIVE_GESTURE_TIME = "UpgradePasiveGesTime";
	public static string UPGRADE_PASIVE_SS_TIME = "UpgradePasiveSSTime";
	
	// SHARE
	public static string SHARE_TEXT = "ShareText";
    /// <summary>
    /// This value is a link rather than a lookup key, and it begins with a space.
    /// </summary>
    public static string SHARE_LINK = " https://www.google.com.mx/";

    // ANDORID DIALOG
    public static string ANDROID_DIALOG_DESC = "AndroidDialogDesc";

    // Game Complete
    public static string GAME_COMPLETE_TITLE = "GameCompleteTitle";
    public static string GAME_COMPLETE_DESC = "GameCompleteDesc";

    // Promo
	public static string PROMO_TITLE = "PromoTitle";

	// Result Screen Glitter
	public static string GEMS = "Gems";
	/// <summary>
	/// GEMS and RECEIVE belong to the result screen; LocalizationLabels sets the receive label from
	/// RECEIVE.
	/// </summary>
	public static string RECEIVE = "Receive";

	// Iap Exit Popup
	public static string LEAVE = "Leave";

	// Gold Trasnform Popup
	public static string GOLD_TRANSFORM_TITLE = "GoldTransformTitle";

	// Level Transition
	public static string STAGE = "Stage";

	// Gold Gems Transform
	public static string GEMS_TO_GOLD_TITLE = "GemsToGoldTitle";
}

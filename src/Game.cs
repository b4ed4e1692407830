/*
 * Holds game-wide constants and static state: hero, equipment-set, staff, state, base, level and
 * language ids, plus their string keys and scene names. The helper methods turn numeric ids into
 * keys, test the current state, map a level to its base value and check for one exact screen size.
 * Every member is static, so values such as c_Hero, state, c_Base and c_Level are shared by all
 * callers without an instance.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	[Header ("Heroes")]
	public const int H_WITCH = 1;
	public const int H_MAGE = 2;
	public const int H_RACOON = 3;
	public const int H_WHITE_WITCH = 4;

	public static int gameMode = 2;
	public static int c_Hero = H_WITCH;

	public const string KEY_WITCH = "Witch";
	public const string KEY_MAGE = "Mage";
	public const string KEY_RACOON = "Racoon";
	public const string KEY_WHITE_WITCH = "WhiteWitch";

	public const string SILVER_PART_VAL = "010";
	public const string GOLD_PART_VAL = "001";

	public const int HAT = 1;
	public const int ROBE = 2;
	public const int SHIRT = 3;
	public const int STAFF = 4;

	/// <summary>
	/// Ids 1 to 4 are silver parts and 5 to 8 are gold parts, matching the cases in getSetPartId.
	/// </summary>
	public const int SET_SILVER_HAT = 1;
	public const int SET_SILVER_ROBE = 2;
	public const int SET_SILVER_SHIRT = 3;
	public const int SET_SILVER_STAFF = 4;
	public const int SET_GOLD_HAT = 5;
	public const int SET_GOLD_ROBE = 6;
	public const int SET_GOLD_SHIRT = 7;
	public const int SET_GOLD_STAFF = 8;

	public const string KEY_HAT = "Hat";
	public const string KEY_ROBE = "Robe";
	public const string KEY_SHIRT = "Shirt";
	public const string KEY_STAFF = "Staff";

	public const string KEY_SILVER_HAT = "SilverHat";
	public const string KEY_SILVER_ROBE = "SilverRobe";
	public const string KEY_SILVER_SHIRT = "SilverShirt";
	public const string KEY_SILVER_STAFF = "SirlverStaff";
	public const string KEY_GOLD_HAT = "GoldHat";
	public const string KEY_GOLD_ROBE = "GoldRobe";
	public const string KEY_GOLD_SHIRT = "GoldShirt";
	public const string KEY_GOLD_STAFF = "GoldStaff";

	public const int STAFF_LUCK = 1;
	public const int STAFF_SS = 2;
	public const int STAFF_POWER = 3;

	public static string STAFF_LUCK_VAL = "100";
	public static string STAFF_SS_VAL = "010";
	public static string STAFF_POWER_VAL = "001";

	public const string KEY_CURRENT_STAFF = "Current Staff";
	public const string KEY_STAFF_LUCK = "Staff Luck";
	public const string KEY_STAFF_SS = "Staff SS";
	public const string KEY_STAFF_POWER = "Staff Power";

	public static string S_MAIN = "MainMenu";
	public static string S_GAME = "Game";

	public const int S_MENUS = 1;
	public const int S_INGAME = 2;
	public const int S_PAUSE = 3;
	/// <summary>
	/// The game starts in S_MENUS; isInMenus, isIngame and isPaused each compare against this one
	/// value.
	/// </summary>
	public static int state = S_MENUS;

	/// <summary>
	/// c_Base defaults to 0, which EnemyPool.setPoolByBase treats like BASE_4; c_Base_value starts
	/// at 4 and is overwritten by getBaseValue.
	/// </summary>
	public static int c_Base;
	public static int c_Base_value = 4;
	public const int BASE_4 = 1;
	public const int BASE_5 = 2;
	public const int BASE_6 = 3;
	public const int BASE_7 = 4;
	public const int BASE_8 = 5;

	/// <summary>
	/// Levels run from MIN_LEVEL 1 to MAX_LEVEL 5, the same range as the LEVEL_BASE constants and
	/// the cases in getBaseValue.
	/// </summary>
	public static int c_Level = 1;
	public static int MIN_LEVEL = 1;
	public static int MAX_LEVEL = 5;
	public const int LEVEL_BASE_4 = 1;
	public const int LEVEL_BASE_5 = 2;
	public const int LEVEL_BASE_6 = 3;
	public const int LEVEL_BASE_7 = 4;
	public const int LEVEL_BASE_8 = 5;

	public static bool AD_LEVEL_BASE_4;
	public static bool AD_LEVEL_BASE_5;
	public static bool AD_LEVEL_BASE_6;
	public static bool AD_LEVEL_BASE_7;
	public static bool AD_LEVEL_BASE_8;

	public static bool TABLE_CREATED;
	public static string TABLE_BASE_4 = "BASE_4";
	public static string TABLE_BASE_5 = "BASE_5";
	public static string TABLE_BASE_6 = "BASE_6";

	/// <summary>
	/// cLang starts at 0, which equals LANG_ENGLISH.
	/// </summary>
	public static int cLang;
	public const int LANG_ENGLISH = 0;
	public const int LANG_SPANISH = 1;
	public const int LANG_PORTUGUES = 2;
	public const int LANG_FRANCAIS = 3;
	public const int LANG_DEUTSCH = 4;
	public const int LANG_CHINESE_S = 5;
	public const int LANG_CHINESE_T = 6;
	public const int LANG_JAPANESE = 7;
	public const int LANG_KOREAN = 8;

	public static string getHeroId()
	{
		// Uses the current hero, c_Hero.
		return getHeroId(c_Hero);
	}

	/// <summary>
	/// Unknown ids fall back to the witch key, so the result is never empty, unlike the set and
	/// staff lookups below.
	/// </summary>
	public static string getHeroId(int _key)
	{
		switch(_key)
		{
			case H_WITCH:
				return KEY_WITCH;
			case H_MAGE:
				return KEY_MAGE;
			case H_RACOON:
				return KEY_RACOON;
			case H_WHITE_WITCH:
				return KEY_WHITE_WITCH;
			default:
				return KEY_WITCH;
		}
	}

	/// <summary>
	/// Unknown ids return string.Empty, which callers must handle.
	/// </summary>
	public static string getSetElementId(int _setId)
	{
		switch(_setId)
		{
			case HAT:
				return KEY_HAT;
			case ROBE:
				return KEY_ROBE;
			case SHIRT:
				return KEY_SHIRT;
			case STAFF:
				return KEY_STAFF;
			default:
				return string.Empty;
		}
	}

	public static string getSetPartId(int _setId)
	{
		switch(_setId)
		{
			case SET_SILVER_HAT:
				return KEY_SILVER_HAT;
			case SET_SILVER_ROBE:
				return KEY_SILVER_ROBE;
			case SET_SILVER_SHIRT:
				return KEY_SILVER_SHIRT;
			case SET_SILVER_STAFF:
				return KEY_SILVER_STAFF;
			case SET_GOLD_HAT:
				return KEY_GOLD_HAT;
			case SET_GOLD_ROBE:
				return KEY_GOLD_ROBE;
			case SET_GOLD_SHIRT:
				return KEY_GOLD_SHIRT;
			case SET_GOLD_STAFF:
				return KEY_GOLD_STAFF;
			default:
				return string.Empty;
		}
	}

	public static string getStaffString(int _staffId)
	{
		switch(_staffId)
		{
			case STAFF_LUCK:
				return KEY_STAFF_LUCK;
			case STAFF_SS:
				return KEY_STAFF_SS;
			case STAFF_POWER:
				return KEY_STAFF_POWER;
			default:
				return string.Empty;
		}
	}

	public static bool isInMenus()
	{
		return state == S_MENUS;
	}

	public static bool isIngame()
	{
		return state == S_INGAME;
	}

	public static bool isPaused()
	{
		return state == S_PAUSE;
	}

	/// <summary>
	/// The result is stored in c_Base_value as well as returned, and level n in 1..5 gives n + 3.
	/// Any other level returns the last stored value, so after a call with 2, a call with 9 returns
	/// 5.
	/// </summary>
	public static int getBaseValue(int _level)
	{
		switch(_level)
		{
			case 1:
				c_Base_value = 4;
				break;
			case 2:
				c_Base_value = 5;
				break;
			case 3:
				c_Base_value = 6;
				break;
			case 4:
				c_Base_value = 7;
				break;
			case 5:
				c_Base_value = 8;
				break;
		}
		return c_Base_value;
	}

	public static bool isIphoneX()
	{
		// True only for an exact portrait size of 1125 by 2436 pixels; the landscape size or any
		// other size returns false.
		return Screen.height == 2436 && Screen.width == 1125;
	}
}

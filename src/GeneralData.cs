/*
 * Holds game-wide tuning values as static fields, so any script can read them without an instance.
 * Some fields have initializers; others stay at zero until setGeneralDataLocal assigns them. That
 * method also overwrites two initialized fields: BASE_JUMP_UNLOCK with the same 5, and
 * TIMES_TO_SHOW_VIDEO with 5 instead of 3. The instance stored in Ins carries no data of its own.
 */
using UnityEngine;
using System.Net.Security;

using System.Xml.Serialization;


public class GeneralData : MonoBehaviour {

	public static GeneralData Ins;

	//menu chests:
	public static int chestAppearRate;
	public static int chestAppearMinScore;
	public static int chestCoinstoGive;

	//iner app money
	public static int IAP_BUNCH_BAG  = 80;// local: 80
	public static int IAP_BIG_BAG    = 2000;// local: 2000
	public static int IAP_MEDIUM_BAG = 800;//local: 800
	public static int IAP_SMALL_BAG  = 200;//local: 200

	// Level 4: hard and insane
	public static int HARD_INSANE_LINE_MOD = 1;
	public static int EASY_LINE_MOD = -1;

	// Coins drop
	public static int COIN_DROP_RATE;
	public static int COINS_TO_REVIVE;
	public static int COINS_TO_REVIVE_INCREMENT;

	public static int INITIAL_GOLD;

	public static int PROMO_COINS_TO_GIVE = 1200;
	public static int PROMO_GEMS_TO_GIVE = 300;
	public static int PROMO_TIMES_TO_SHOW = 10;

	public static int UNLOCK_NOTIF_COINS = 300;
	public static int UNLOCK_NOTIF_GEMS = 100;

	public static int MONSTERS_TO_KILL;
	public static int INITIAL_ROUND_GOLD = 30;

	public static int GEMS_TO_GOLD_COST = 20; // local: 20
	public static int GEMS_TO_GOLD_VAL = 100; //local: 100

	public static int TAP_TO_REVIVE_APPEAR_RATE = 30; // local: 30
	public static bool TAP_TO_REVIVE_ACTIVE = true; //local: true
	public static int TAP_TO_REVIVE_INIT_TIME = 3000; // 3000 ok
	public static float TAP_TO_REVIVE_DECREASE_PERCENT = 0.2f;//0.2f ok

	public static int LUCK_MODIFIER;
	public static int SPELL_TIME_MODIFIER;
	public static int SS_MODIFIER;

	public static int STAFF_POWER_RANDOM; //default 30
	/// <summary>
	/// Has no initializer and is not set in setGeneralDataLocal.
	/// </summary>
	public static int STAFF_POWER_DMG;
	public static int STAFF_SS_AMOUNT; // default 1


	public static int STAFF_LUCK_MODIFIER; //default 20
	public static int DECREASE_TIME_MODIFIER; //default 20

	public static int BASE_JUMP_UNLOCK = 5; //default 5
	public static int SHARE_COINS_TO_GIVE = 10;
	public static int SHARE_GEMS_TO_GIVE = 3;
	public static int INVITE_GEMS_TO_GIVE = 3;

	public static int INTER_APPEAR_RATE_MIN = 3;
	public static int INTER_APPEAR_RATE_MAX = 4;
	public static int DEFENCE_BOSS_APPEAR_RATE = 25;

	public static int TIMES_TO_SHOW_INTER = 3; //default 3
	public static int TIMES_TO_SHOW_VIDEO = 3; //default 3

	void Awake () {
		Ins = this;
	}

  /// <summary>
  /// Must be called before the uninitialized values are read. Calling it again restores these
  /// numbers, replacing any that were changed at runtime.
  /// </summary>
  public static void setGeneralDataLocal(){
  	chestAppearRate = 33;
  	chestAppearMinScore = 10;
  	chestCoinstoGive = 30;

  	COIN_DROP_RATE = 75;
  	COINS_TO_REVIVE = 30;
  	COINS_TO_REVIVE_INCREMENT = 15;

  	INITIAL_GOLD = 0;
  	BASE_JUMP_UNLOCK = 5;
  	MONSTERS_TO_KILL = 5;

  	LUCK_MODIFIER = 20;  	
  	SS_MODIFIER = 1000;
  	SPELL_TIME_MODIFIER = 1000;

  	STAFF_SS_AMOUNT = 1;
  	STAFF_POWER_RANDOM = 30;
  	STAFF_LUCK_MODIFIER = 20;
  	DECREASE_TIME_MODIFIER = 20;

  	TIMES_TO_SHOW_INTER = 3;
  	// Replaces the initializer's 3 with 5.
  	TIMES_TO_SHOW_VIDEO = 5;
  }

}

/*
 * Wraps PlayerPrefs for settings, currency, unlocks and tutorial flags, and builds the text
 * snapshot used for cloud saves. initCloudSaveString fills a sorted dictionary whose keys name
 * each synced PlayerPrefs entry, and createCloudSaveString turns those keys plus current
 * PlayerPrefs values into a comma-separated key=value string held in the static cloudSaveString.
 * Incoming cloud strings are merged into PlayerPrefs, compared for a conflict prompt, or reduced
 * to one sum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour {

	public static string cloudSaveString = string.Empty;

	// Settings
	public static string KEY_MUSIC = "Music";
	public static string KEY_SFX = "SFX";
	public static string KEY_NOTIF = "Notification";
	public static string KEY_GOOGLE_PLAY = "GooglePlayConnection";
	public static string KEY_GOOGLE_PLAY_ASK = "GooglePlayConnectionAsk";
	public static string KEY_TUTO_ACTIVE = "TutoActive";
	public static string KEY_HAPTIC_ACTIVE = "HapticActive";
	public static string KEY_RESTORE = "Restore";

	// Language
	public static string KEY_LANG_ITER = "LangIter";
	public static string KEY_LANG_SETTED = "LangSetted";

	// Cloud sync
	public static string KEY_CLOUD_SYNC = "CloudSync";
	public static string KEY_CLOUD_DATA_CHECKED = "CloudDataChecked";

	// Tutorial
	public static string KEY_GES_TUTO_VIEWED = "GesTutoViewed";
	public static string KEY_SS_TUTO_VIEWED = "SsTutoViewed";
	public static string KEY_DEFENCE_TUTO_VIEWED = "DefenceTutoViewed";

	// General
	public static string KEY_INITIAL_GOLD = "InitialGold";
	public static string KEY_UNLOCKED = "Unlocked";
	public static string STAGE_JUMP_2 = "StageJump2";
	public static string STAGE_JUMP_3 = "StageJump3";
	public static string STAGE_JUMP_4 = "StageJump4";
	public static string STAGE_JUMP_5 = "StageJump5";
	public static string GOLD_SET_NOTIFICATED = "GoldSetNotificated";
	public static string GAME_COMPLETED_TIMES = "_GameCompletedTimes";
	public static string INTERSTITIALS_TO_COUNTER = "CountToInterstitial";


	// IAP
	public static string IAP_FULL_SILVER = "silverset";
	public static string IAP_FULL_GOLD = "goldset";
	public static string IAP_NO_ADS = "removeads";
	public static string IAP_DOUBLE_COINS = "doublecoins";
	public static string IAP_NO_ADS_DOUBLE_COINS = "removendouble";
	public static string IAP_PROMO_POPUP = "fbpromo2";
	public static string PROMO_TIMES_SHOWN = "promoTimesShown";


	// Rate Popup
	public static string RATE_BLOCK = "rateBlock2";
	public static string RATE_TIMES_TO_SHOW = "rateTimesToShow2";

	// Unlock Notif
	public static string UNLOCK_NOTIF_BLOCK = "UnlockNotifBlock";
	public static string UNLOCK_NOTIF_COUNT = "UnlockNotifCount";



	public static string GOLD_TRANSFORMED = "GoldTransformedDataKey";
	public static string GOLD_INGAME = "GoldIngame";


	public static DataManager Ins;
	

	[Header("Keys")]
	public string goldKey = "GoldAmount";
	public string gemKey = "GemsAmount";
	public string bestScoreKey = "BestScore";
	public string playedOnce = "PlayedOnce";
	public string dataMode = "DataMode";

	/// <summary>
	/// Holds the per-hero suffix keys during setup, then is cleared and reused by
	/// createCloudSaveString as the list of key=value pairs, so initCloudSaveString must run before
	/// any snapshot is built.
	/// </summary>
	private List<string> cloudSaveKeyList;
	/// <summary>
	/// Only its keys matter for the snapshot: createCloudSaveString reads each value from
	/// PlayerPrefs, not from here. Being sorted, the keys come out in a stable order.
	/// </summary>
	private SortedDictionary<string, int> cloudSaveDictionary = new SortedDictionary<string, int> ();

	void Awake () {
		Ins = this;
	}

	void Start () {
		setInitialGold ();
		initCloudSaveString ();
	}
	
	public void saveIntValue (string _key, int _val) {
		PlayerPrefs.SetInt (_key, _val);
	}

	public void saveStringValue (string _key, string _val) {
		PlayerPrefs.SetString (_key, _val);
	}

	public void saveGold (int _amount) {
		
	}

	public void saveGems (int _amount) {
		
		int totalGems = PlayerPrefs.GetInt (gemKey);
		totalGems += _amount;
		saveIntValue (gemKey, totalGems);

		GooglePlay.Ins.SaveData ();
	}

	public int getGems () {
		return PlayerPrefs.GetInt (gemKey);
	}

	public int getIntValue (string _key) {
		return PlayerPrefs.GetInt (_key);
	}

	public string getString (string _key) {
		return PlayerPrefs.GetString (_key);
	}


	/// <summary>
	/// A hero counts as owned when PlayerPrefs holds 1 under its id followed by "Unlocked"; an
	/// unset key reads as 0.
	/// </summary>
	public bool haveHeroe () {
		if (getIntValue(Game.getHeroId() + KEY_UNLOCKED) == 1) {
			return true;
		}
		return false;
	}

	public void unlockHeroe (string _heroKey) {
		saveIntValue (_heroKey, 1);

		GooglePlay.Ins.SaveData ();
	}

	/// <summary>
	/// Stores under the key exactly as given, while havePart and haveStaff read the current hero id
	/// plus the key, so a part saved here is only seen there if the caller passed the prefixed key.
	/// </summary>
	public void unlockPart (string _key) {
		saveIntValue (_key, 1);

		GooglePlay.Ins.SaveData ();
	}

	public bool havePart (string _key) {
		int unlock = PlayerPrefs.GetInt (Game.getHeroId() + _key, 0);

		if (unlock == 1) {
			return true;
		}
		return false;
	}

	public bool haveStaff (string _key) {
		int unlock = PlayerPrefs.GetInt (Game.getHeroId() + _key, 0);

		if (unlock == 1) {
			return true;
		}
		return false;
	}




	/// <summary>
	/// The flag is written before the grant, so the grant happens once per device unless the flag
	/// is cleared.
	/// </summary>
	public void setInitialGold () {
		if (getIntValue(KEY_INITIAL_GOLD) == 1) {
			return;
		}

		saveIntValue (KEY_INITIAL_GOLD, 1);

		saveGold(GeneralData.INITIAL_GOLD);

		MainMenuManager.Ins.setGemLabel ();
	}

	public bool isTutoActive () {
		if (getIntValue(KEY_TUTO_ACTIVE) == 0) {
			return true;
		}
		return false;
	}


	/*
	 * Cloud save part
	 */

	public void initCloudSaveString () {
		
		Debug_M.Log ("initCloudSaveString");

		cloudSaveKeyList = new List<string> ();

		cloudSaveKeyList.Add (Game.KEY_SILVER_HAT);
		cloudSaveKeyList.Add (Game.KEY_SILVER_ROBE);
		cloudSaveKeyList.Add (Game.KEY_SILVER_SHIRT);
		cloudSaveKeyList.Add (Game.KEY_GOLD_HAT);
		cloudSaveKeyList.Add (Game.KEY_GOLD_ROBE);
		cloudSaveKeyList.Add (Game.KEY_GOLD_SHIRT);
		cloudSaveKeyList.Add (STAGE_JUMP_2);
		cloudSaveKeyList.Add (STAGE_JUMP_3);
		cloudSaveKeyList.Add (STAGE_JUMP_4);
		cloudSaveKeyList.Add (Game.KEY_STAFF_LUCK);
		cloudSaveKeyList.Add (Game.KEY_STAFF_POWER);
		cloudSaveKeyList.Add (Game.KEY_STAFF_SS);

		// Builds keys for indices 1 to 4: each hero gets its Unlocked key plus the 12 suffixes
		// above, 13 per hero and 52 in all; the three entries below make 55. Add throws on a
		// repeated key, so this runs once per instance.
		for (int i = 1; i < 5; i++) {
			string hero = Game.getHeroId (i);

			cloudSaveDictionary.Add (hero + KEY_UNLOCKED, 0);

			for (int j = 0; j < cloudSaveKeyList.Count; j++)
				cloudSaveDictionary.Add (hero + cloudSaveKeyList [j], 0);
		}

		cloudSaveDictionary.Add (bestScoreKey, 0);
		cloudSaveDictionary.Add (gemKey, 0);


		// General

		cloudSaveDictionary.Add (UNLOCK_NOTIF_BLOCK, 0);

		createCloudSaveString ();

	} // initCloudSaveString

	public void createCloudSaveString () {
		
		Debug_M.Log ("createCloudSaveString");

		cloudSaveKeyList.Clear ();

		foreach (string dicKey in cloudSaveDictionary.Keys) {
			cloudSaveKeyList.Add (dicKey + "=" + PlayerPrefs.GetInt (dicKey));
		}

		// Always the last pair, after the sorted keys; readers skip it or treat it apart because
		// its value is not an integer.
		cloudSaveKeyList.Add ("SaveDate=" + (System.DateTime.Now.ToString("yyyy/MM/dd")));

		cloudSaveString = string.Empty;

		for (int i = 0; i < cloudSaveKeyList.Count; i++) {
			cloudSaveString += cloudSaveKeyList [i] + ",";
		}

		// Drops the trailing comma; the list always holds at least the date pair, so the string is
		// never empty here.
		cloudSaveString = cloudSaveString.Substring (0, cloudSaveString.Length - 1);

		Debug_M.Log ("TTTTTTTTTTTTTTT");
		Debug_M.Log ("cloudSaveString: " + cloudSaveString);

	} // createCloudSaveString


	/// <summary>
	/// Rebuilds before returning, so the result reflects PlayerPrefs at call time; the log above
	/// shows the previous snapshot.
	/// </summary>
	public string getCloudSaveString () {
		Debug_M.Log ("getCloudSaveString string: " + cloudSaveString);

		createCloudSaveString ();
		return cloudSaveString;
	}

	/// <summary>
	/// The indexer adds the key if it is new, so this also widens the synced key set; the stored
	/// value itself is not used by the rebuild.
	/// </summary>
	public void updateClousSaveString (string _key, int _val) {
		
		Debug_M.Log ("updateClousSaveString Key: " + _key + " Val: " + _val);

		cloudSaveDictionary [_key] = _val;

		createCloudSaveString ();
	}


	/// <summary>
	/// Merges a cloud snapshot into PlayerPrefs; each pair must contain '='. Non-integer values
	/// such as the date are skipped. Keys containing the gem key take the cloud value outright,
	/// other keys keep the larger value: local BestScore 30 against cloud 25 keeps 30, while local
	/// gems 10 against cloud 4 becomes 4.
	/// </summary>
	public void updateLocalWithClousdString (string _stringFromCloud) {
		
		Debug_M.Log ("updateLocalWithClousdString string: " + _stringFromCloud);

		string[] dataStr = _stringFromCloud.Split(char.Parse(","));

		foreach (string valor in dataStr) {
			
			Debug_M.Log ("String pair: " + valor);

			string[] newStr = valor.Split(char.Parse("="));

			Debug_M.Log ("String Key: " + newStr[0]);
			Debug_M.Log ("String Value: " + newStr[1]);

			// If it´s a number
			int iTest = 0;
			bool success = int.TryParse(newStr[1], out iTest);
			if (success) {
				if (newStr [0].Contains (DataManager.Ins.gemKey)) {

					PlayerPrefs.SetInt (newStr [0], (int.Parse (newStr [1])));

				} else {

					if (int.Parse (newStr [1]) >= PlayerPrefs.GetInt (newStr [0])) {
						PlayerPrefs.SetInt (newStr [0], (int.Parse (newStr [1])));
					}

				}

			}


		}

	} // updateLocalWithClousdString

	/// <summary>
	/// Compares a cloud snapshot with PlayerPrefs without writing it, filling the GooglePlay cloud
	/// date, gems and score labels and counting keys whose values differ. Any difference opens the
	/// conflict popup, otherwise the same-data menu.
	/// </summary>
	public void compareLocalWithClousdString (string _stringFromCloud) {

		string[] dataStr = _stringFromCloud.Split(char.Parse(","));

		GooglePlay.Ins.mOriginalData = _stringFromCloud;

		int iConflictChanges = 0;

		foreach (string valor in dataStr) {

			Debug_M.Log ("String pair: " + valor);

			string[] newStr = valor.Split(char.Parse("="));

			// A pair without '=' ends the whole method at once, so the checked flag, the loading
			// hide and both popups are skipped.
			if (newStr.Length < 2) {
				return;
			}

			int cloudVal = 0;
			int deviceVal = 0;


			// The date pair is set to 0 on both sides so it never counts as a conflict.
			if (newStr [0] == "SaveDate") {
				
				GooglePlay.Ins.cloudDate.text = newStr [1];
				cloudVal = 0;
				deviceVal = 0;
			} else {
				cloudVal = int.Parse (newStr [1]);
				deviceVal = PlayerPrefs.GetInt (newStr [0]);
			}

			Debug_M.Log ("String Key: " + newStr[0]);
			Debug_M.Log ("String Value: " + newStr[1]);

			if (newStr [0] == DataManager.Ins.gemKey) {
				GooglePlay.Ins.cloudGems.text = newStr [1];
			}

			if (newStr [0] == DataManager.Ins.bestScoreKey) {
				GooglePlay.Ins.cloudScore.text = newStr [1];
			}

			if (cloudVal != deviceVal) {
				iConflictChanges++;
			}

		}


		// Data checked
		Ins.saveIntValue (KEY_CLOUD_DATA_CHECKED, 1);

		LoadingCallback.Ins.hideLoading ();

		if (iConflictChanges > 0) {
			GooglePlay.Ins.showConflictPopup ();
		} else {
			GooglePlay.Ins.showSameDataMenu ();
		}

	} // compareLocalWithClousdString

	public byte[] getDataBytes () {
		return System.Text.Encoding.ASCII.GetBytes (getCloudSaveString ());
	}


	/// <summary>
	/// Keeps the original only when its value sum is strictly larger; equal sums choose the
	/// unmerged data.
	/// </summary>
	public bool useOriginalData (string original, string unmerged)
	{
		if (getDataVal(original) > getDataVal (unmerged))
			return true;

		return false;
	}


	/// <summary>
	/// Adds up every integer value in a snapshot. Example: "A=3,B=5,SaveDate=yyyy/MM/dd" gives 8,
	/// since the date fails to parse; pairs without '=' are skipped.
	/// </summary>
	public int getDataVal (string _stringData)
	{

		string[] dataStr = _stringData.Split(char.Parse(","));

		int iDataVal = 0;

		foreach (string valor in dataStr) {

			Debug_M.Log ("String pair: " + valor);

			string[] newStr = valor.Split(char.Parse("="));

			if (newStr.Length < 2) {
				continue;
			}


			int iVal = 0;
			if (int.TryParse (newStr [1], out iVal)) {
				iDataVal += iVal;
			}


		}

		return iDataVal;

	} // getDataVal




	public bool changesDetected () {
		return false;
	}
}

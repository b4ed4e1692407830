/*
 * Loads game balance values from CSV sheets through CSVReader and pushes them into the live
 * managers. GetData picks the sheet for the current hero, readLocalData sets SS and defence values
 * from its rows and builds one [Base, Lines, Time] list per row for LevelManager, then
 * readLocalDataEnemies builds one [Hitpoints, Score, Gold] list per row for EnemyPool and starts
 * the game through MainMenuManager.playGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataSC : MonoBehaviour {

	public static DataSC Ins;

	public static string witchSheetName = "Witch";
	public static string mageSheetName ="EvilWizard" ;
	public static string racoonSheetName = "Racoon";
	public static string wwSheetName = "WhiteWitch";
	public static string enemiesSheetName = "Enemies";
	public static string sheetName = witchSheetName;

    public static string monstersSheetName = "Monsters";
    public static string generalSheetName = "General";

    /// <summary>
    /// Cleared by GetData and set again only after readLocalData returns, which is after playGame
    /// has already been called.
    /// </summary>
    public static bool serverDataLoaded = false;
	public static List<List<int>> heroDataList;
	public static List<List<int>> enemyDataList;

	[System.Serializable]
	public struct GeneralDataStruct {
		public int Chest_AppearRate;
		public int Chest_CoinsToGive;
		public int CoinDropRate;
		public int CoinsToRevive;
		public int InitialGold;
		public int BaseJumpUnlock;
		public int MonstersToKill;
		public int LuckModifier;
		public int SsTimeModifier;
		public int SpellTimeModifier;
		public int StaffSSAmount;
		public int StaffPowerRandom;
		public int StaffLuckModifier;
		public int TimeReducer;

    }


    [System.Serializable]
    public struct HeroData {
        public int Base;
        public int Lines;
        public int Time;
        public int SS_Offset;
        public int SS_Time;
        public int Defense_Time;
        public int Defense_MaxLines;
        public int Defense_Taps;
    }

	[System.Serializable]
	public struct EnemyData { 
		public int Hitpoints;
		public int Score;
		public int Gold;
    }

	void Awake () {
		Ins = this;
	}

	/// <summary>
	/// Reads whatever sheetName already holds, without choosing by hero or clearing
	/// serverDataLoaded.
	/// </summary>
	public static void responseTimeOut()
    {
		readLocalData(sheetName);
		GeneralData.setGeneralDataLocal();
	}

    public static void GetData(bool runtime)
	{
		// A hero value matching no case keeps the previously chosen sheet.
		switch (Game.c_Hero) {
		case Game.H_WITCH:
			sheetName = witchSheetName;
			break;
		case Game.H_MAGE:
			sheetName = mageSheetName;

			break;
		case Game.H_RACOON: 
			sheetName = racoonSheetName; 
			break;
		case Game.H_WHITE_WITCH:
			sheetName = wwSheetName;

			break;

		} 

		serverDataLoaded = false;

		// Local
		readLocalData(sheetName);
		GeneralData.setGeneralDataLocal();


	}

	public static void readLocalData(string _file) 
	{
		var list = CSVReader.Read(_file);

		// Hero data init
		heroDataList = new List<List<int>>();

		// Start and offset values for SS mechanic

        SSManager.Ins.setSS((int)list[0]["SS_Offset"], (int)list[0]["SS_Time"]);
        // Row 0 supplies the single-value defence settings, and rows 0 to 4 give the defence times
        // for bases 4 to 8, so the sheet needs at least five rows.
        Defence_M.Ins.defenceMaxLines = (int)list[0]["Defense_MaxLines"];
        Defence_M.Ins.defenceTime_Base4 = (int)list[0]["Defense_Time"];
        Defence_M.Ins.defenceTime_Base5 = (int)list[1]["Defense_Time"];
        Defence_M.Ins.defenceTime_Base6 = (int)list[2]["Defense_Time"];
        Defence_M.Ins.defenceTime_Base7 = (int)list[3]["Defense_Time"];
        Defence_M.Ins.defenceTime_Base8 = (int)list[4]["Defense_Time"];
        Defence_M.Ins.tapsToFill = (int)list[0]["Defense_Taps"];

        // HERO DATA
        for (var i = 0; i < list.Count; i++) 
		{
			List<int> _heroDataList = new List<int>();

			// Each row becomes a three-entry list in the order Base, Lines, Time.
			_heroDataList.Add((int)list[i]["Base"]);
			_heroDataList.Add((int)list[i]["Lines"]);
			_heroDataList.Add((int)list[i]["Time"]);

			heroDataList.Add(_heroDataList);
		}
		LevelManager.Ins.heroDataList = heroDataList;

		// ENEMIES DATA
		readLocalDataEnemies();

		serverDataLoaded = true;
	}

	public static void readLocalDataEnemies() 
	{
		var list = CSVReader.Read(enemiesSheetName);

		// Enemy data init
		enemyDataList = new List<List<int>>();

		// ENEMIES DATA
		for (var i = 0; i < list.Count; i++) 
		{
			List<int> _enemyDataList = new List<int>();

			// Index 0 is hitpoints, 1 score, 2 gold; BossManager passes entries 0, 1 and 2 of an
			// EnemyPool row to setData in that order.
			_enemyDataList.Add((int)list[i]["Hitpoints"]);
			_enemyDataList.Add((int)list[i]["Score"]);
			_enemyDataList.Add((int)list[i]["Gold"]);

			enemyDataList.Add(_enemyDataList);
		}
		EnemyPool.Ins.setEnemiesData(enemyDataList);

		// Starting play here means each GetData or responseTimeOut call also starts the game.
		MainMenuManager.Ins.playGame();
	}


}

/*
 * Brings the boss for the current level into the fight: callBoss picks one of five preset
 * Character objects by Game.c_Level, loads its stats from the three entries of its row in
 * EnemyPool's enemy data, makes it LevelManager's current enemy, shows it, starts its entrance and
 * flips the card in view.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {

	public static BossManager Ins;

	[Header("Bosses")]
	public Character bossWolf;
	public Character bossMummy;
	public Character bossDeath;
	public Character bossDragon;
	public Character bossLava;

	private Character currentBoss;

	public bool isBossActive;
	public bool isBossDefeated;

	void Awake() {
		Ins = this;
	}

	void Update() {
		
	}


	public void callBoss () {

		setBossByLevel ();

		isBossActive = true;

		// Get character data
		int dataId = currentBoss.dataId;
		currentBoss.setData (
			EnemyPool.Ins.enemyDataList [dataId] [0],
			EnemyPool.Ins.enemyDataList [dataId] [1],
			EnemyPool.Ins.enemyDataList [dataId] [2]
		);

		// Enemy is staying
		LevelManager.Ins.currentEnemy = currentBoss;

		// Boss appears
		currentBoss.gameObject.SetActive (true); 

		// Entrance animation start
		currentBoss.moveToFight ();

		// Close the card that player is staring at
		CardsManager.Ins.cCard.flipCard ();

	}
	

	public void setBossByLevel () {

		// Levels 1 to 5 map to the five bosses in order; any other level leaves currentBoss as it
		// was.
		switch (Game.c_Level) {
			case 1:
				currentBoss = bossWolf;
				break;
			case 2:
				currentBoss = bossMummy;
				break;
			case 3:
				currentBoss = bossDeath;
				break;
			case 4:
				currentBoss = bossDragon;
				break;
			case 5:
				currentBoss = bossLava;
				break;
		}

	}
}

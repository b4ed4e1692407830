/*
 * Accumulates the gems a level will award. Each call to increaseLevelGemsToGive adds an amount set
 * by the current level and whether a boss is active, and reset clears the total.
 */
using UnityEngine;

public class GemsManager : MonoBehaviour {

	public static GemsManager Ins;
	private int levelGemsToGive;

	void Awake () {
		Ins = this;
	}

	public void reset()
	{
		levelGemsToGive = 0;
	}

	public int LevelGemsToGive {
		get {
			return levelGemsToGive;
		}
		set {
			levelGemsToGive = value;
		}
	}

	public void increaseLevelGemsToGive()
	{
		int toIncrease = 0;
		// Per level, normal/boss: 1/2, 2/3, 3/4, 4/6; levels outside 1 to 4 add nothing. Example:
		// two calls on level 3 with a boss active add 8.
		switch (Game.c_Level) {
		case 1:
			if (BossManager.Ins.isBossActive)
				toIncrease = 2;
			else
				toIncrease = 1;
			break;
		case 2:
			if (BossManager.Ins.isBossActive)
				toIncrease = 3;
			else
				toIncrease = 2;
			break;
		case 3:
			if (BossManager.Ins.isBossActive)
				toIncrease = 4;
			else
				toIncrease = 3;
			break;
		case 4:
			if (BossManager.Ins.isBossActive)
				toIncrease = 6;
			else
				toIncrease = 4;
			break;
		}
		levelGemsToGive += toIncrease;
	}
}

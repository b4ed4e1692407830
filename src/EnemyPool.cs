/*
 * Picks the active enemy list by base or by level, fills levelEnemiesList with five random indices
 * into it, and hands enemies out in that order. LevelProgression.Ins.EnIter serves as the shared
 * cursor. getEnemy deactivates every enemy in the list and then activates only the one it returns.
 * setEnemiesData stores stat rows and gives each Character the row chosen by its dataId;
 * setPoolByLevel applies the stored rows again to the newly chosen list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPool : MonoBehaviour 
{
	public static EnemyPool Ins;

	public Character orc;
	public Character mino;

	public List<Character> enPool_Base4;
	public List<Character> enPool_Base5;
	public List<Character> enPool_Base6;
	public List<Character> enPool_Base7;
	public List<Character> enPool_Base8;
	public List<Character> enList;

	public List<List<int>> enemyDataList;

	public List<int> levelEnemiesList;
	int pos;
	int enemyPosUsed;
	bool returnOrc = true;

	void Awake()
	{
		Ins = this;
	}



	void Start()
	{
		
	}


	public void generateEnemies()
	{
		levelEnemiesList.Clear();

		for (int i = 0; i < 5; i++) 
		{
			pos = UnityEngine.Random.Range (0, enList.Count);
			// A pick equal to the previous one is moved up by one, so with picks 1 then 1 the list
			// gets 1, 2; the check below wraps an index past the end back to 0.
			checkRepeatedEnemy();

			if(pos >= enList.Count)
			{
				pos = 0;
			}

			if(pos < 0)
			{
				pos = enList.Count-1;
			}

			levelEnemiesList.Add(pos);
			Debug_M.Log ("Enemy list " + levelEnemiesList [i]);
		}
	}

	public Character getEnemy()
	{
		for (int i = 0; i < enList.Count; i++) 
		{
			enList [i].gameObject.SetActive (false);
		}


		// A cursor that has run past the end, or is negative, wraps to 0 before it is used.
		if(LevelProgression.Ins.EnIter >= levelEnemiesList.Count || LevelProgression.Ins.EnIter < 0)
		{
			LevelProgression.Ins.EnIter = 0;
		}
		Debug_M.Log("Enemy Pool - getEnemy - EnIter: " + LevelProgression.Ins.EnIter);
		Debug_M.Log("Enemy Pool - getEnemy - levelEnemiesList.Count: " + levelEnemiesList.Count);

		int v = levelEnemiesList [LevelProgression.Ins.EnIter];

		LevelProgression.Ins.EnIter++;

		if(SpellBaseJump.Ins.baseJumpActivated)
		{
			// With a base jump the cursor is not advanced, so the next call returns the same
			// enemy.
			LevelProgression.Ins.EnIter--;
		}

		enList[v].gameObject.SetActive(true);
		return enList[v];
	}

	public void checkRepeatedEnemy()
	{
		if(enemyPosUsed == pos)
		{
			pos++;
		}

		enemyPosUsed = pos;
	}

	public void setPoolByBase()
	{
		pos = 0;

		// c_Base 0 and 1 both choose the base-4 list; any value outside 0 to 5 leaves enList
		// unchanged.
		switch(Game.c_Base)
		{
			case 0:
			case 1:
				enList = enPool_Base4;
				break;
			case 2:
				enList = enPool_Base5;
				break;
			case 3:
				enList = enPool_Base6;
				break;
			case 4:
				enList = enPool_Base7;
				break;
			case 5:
				enList = enPool_Base8;
				break;
		}
	}

	public void setPoolByLevel()
	{
		pos = 0;

		switch(Game.c_Level)
		{
		case 0:
		case 1:
			enList = enPool_Base4;
			break;
		case 2:
			enList = enPool_Base5;
			break;
		case 3:
			enList = enPool_Base6;
			break;
		case 4:
			enList = enPool_Base7;
			break;
		case 5:
			enList = enPool_Base8;
			break;
		}
		if(enemyDataList != null)
		{
			setEnemiesData(enemyDataList);
		}
	}

	public void setEnemiesData(List<List<int>> _enemyDataList)
	{
		enemyDataList = _enemyDataList;
		for (int i = 0; i < enList.Count; i++) 
		{
			// dataId is 1-based, so dataId 3 reads row 2, and values below 1 fall back to row 0;
			// each row needs at least three entries.
			int v = enList[i].dataId-1;
			if(v < 0)
			{
				v = 0;
			}
			enList[i].setData (enemyDataList [v][0], enemyDataList [v][1], enemyDataList [v][2]);
		}
	}
}

using UnityEngine;
using Xunit;

/// <summary>
/// Job 6: the stages, from the boss through the upgrades to the next base, and the game complete.
/// </summary>
public class StageTests : GameTest
{
	/// <summary>
	/// Kills the stage's monsters and its boss (one hit each with TestConfig.oneShootSpell).
	/// </summary>
	void ClearStage()
	{
		while (LevelManager.Ins.enemyCount > 0)
		{
			Assert.True(WaitUntil(RoundOpen), "no monster to fight");
			KillEnemy();
		}
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 10f), "the boss never came");
		KillEnemy();
		Assert.True(BossManager.Ins.isBossDefeated);
	}

	/// <summary>
	/// The stage popup's play, then the upgrades menu.
	/// </summary>
	void OpenUpgrades()
	{
		Assert.True(WaitUntil(() => LevelProgression.Ins.menu.activeSelf && LevelProgression.Ins.canvasMenu.alpha == 1f, 5f), "no stage popup");
		Do("click LevelProgression.onPlayClick");
		Assert.True(WaitUntil(() => UpgradesMngr.Ins.upgradesMenu.activeSelf, 2f), "no upgrades menu");
	}

	[Fact]
	public void FiveStagesThroughBossesUpgradesAndNewBasesCompleteTheGame()
	{
		Launch();
		TestConfig.Ins.oneShootSpell = true;
		GeneralData.DEFENCE_BOSS_APPEAR_RATE = -1;
		StartRun();
		for (int stage = 1; stage <= 5; stage++)
		{
			ClearStage();
			if (stage == 5)
			{
				break;
			}
			Assert.Contains("[Analytics] Stage" + stage + "Clear", output.ToString());
			Assert.Contains("LEVEL_CLEAR_" + stage + " at 100%", output.ToString());
			OpenUpgrades();
			Assert.Equal(stage + 1, Game.c_Level);
			if (stage % 2 == 1)
			{
				LevelManager.Ins.roundGold = 100;
				Do("click UpgradesMngr.onPayWithGoldClick");
				Assert.Equal(100 - (stage == 3 ? 65 : 35), LevelManager.Ins.roundGold);
			}
			else
			{
				Do("click UpgradesMngr.onPayWithVideoClick");
			}
			Assert.True(UpgradesMngr.Ins.PASIVE_COINS_RATE);
			Assert.True(WaitUntil(() => UxManager.Ins.newBaseLabel.gameObject.activeSelf, 3f), "no new base label");
			Assert.True(WaitUntil(RoundOpen, 10f), "the next stage's monsters never came");
			Assert.Equal(stage + 4, Game.c_Base_value);
			Assert.Equal(stage + 4, CardsManager.Ins.cCard.vertexPosList.Count);
			Assert.Contains(LevelManager.Ins.currentEnemy, EnemyPool.Ins.enList);
		}

		Assert.True(WaitUntil(() => GameComplete_M.Ins.gameCompleteObj.activeSelf, 5f), "no game complete screen");
		Assert.Equal(1, PlayerPrefs.GetInt(Game.getHeroId() + DataManager.GAME_COMPLETED_TIMES));
		Do("wait 1", "click GameComplete_M.onSkipClick", "wait 1", "click LevelProgression.onPlayClick");
		Assert.True(WaitUntil(RoundOpen, 5f), "no run after the game complete");
		Assert.Equal(1, Game.c_Level);
		Assert.Contains(LevelManager.Ins.currentEnemy, EnemyPool.Ins.enPool_Base4);
		Do("click PauseManager.pauseGame", "click PauseManager.onExitClick", "answer Yes", "wait 2");
		Assert.Contains("star: bronceStar", Show());
		NoErrors();
	}
}

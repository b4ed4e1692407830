using UnityEngine;
using Xunit;

/// <summary>
/// Job 6: the stages, from the boss through the upgrades to the next base, and the game complete;
/// job 7: the defence in a boss fight and the tap-to-revive bar.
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

	/// <summary>
	/// The stage's last monster falls and the boss stands before the hero.
	/// </summary>
	void MeetTheBoss()
	{
		StartRun();
		LevelManager.Ins.enemyCount = 1;
		KillEnemy();
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 10f), "the boss never came");
	}

	void FillTheTapBar()
	{
		Assert.True(WaitUntil(() => Defence_M.Ins.tapButton.activeSelf, 3f), "no tap bar");
		for (int i = 0; i < Defence_M.Ins.tapsToFill; i++)
		{
			Do("click Defence_M.onTapButtonClick");
		}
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
	[Fact]
	public void TooLittleGoldOpensGemsToGoldAndTheVideoUpgradeLengthensTheNextStagesSpellTime()
	{
		Launch();
		TestConfig.Ins.oneShootSpell = true;
		GeneralData.DEFENCE_BOSS_APPEAR_RATE = -1;
		StartRun();
		ClearStage();
		OpenUpgrades();
		LevelManager.Ins.roundGold = 34;
		Do("click UpgradesMngr.onPayWithGoldClick");
		Assert.True(IAP_M.Ins.gemsToGoldMenu.activeSelf);
		Assert.Equal(34, LevelManager.Ins.roundGold);
		Assert.False(UpgradesMngr.Ins.PASIVE_COINS_RATE);

		Do("click IAP_M.closeGemsToGoldPopup", "click UpgradesMngr.selectUpgrade GestureTime", "click UpgradesMngr.onPayWithVideoClick");
		Assert.True(UpgradesMngr.Ins.PASIVE_GESTURE_TIME);
		Assert.True(WaitUntil(RoundOpen, 10f), "no stage 2");
		Assert.Equal(LevelManager.Ins.heroDataList[1][2] + GeneralData.SPELL_TIME_MODIFIER, LevelManager.Ins.timeResult);
		Assert.Equal(34, LevelManager.Ins.roundGold);
		NoErrors();
	}
	[Fact]
	public void TheBossDefenceFilledInTimeSavesTheHeroAndFailedLetsTheBossStrike()
	{
		Launch();
		MeetTheBoss();
		TestConfig.Ins.alwaysDefend = true;
		Character boss = LevelManager.Ins.currentEnemy;
		TraceSpell();
		Assert.True(WaitUntil(() => Defence_M.Ins.isDefendingInBoss, 3f), "no defence event");
		Assert.Equal(0, CardsManager.Ins.cCard.lineR.positionCount);
		FillTheTapBar();
		Assert.True(WaitUntil(() => boss.life == boss.totalLife - 2, 2f), "the saved hero did not strike");
		Assert.False(Defence_M.Ins.isDefending);

		Assert.True(WaitUntil(RoundOpen, 3f));
		TraceSpell();
		Assert.True(WaitUntil(() => Defence_M.Ins.tapButton.activeSelf, 3f), "no second defence event");
		Hero hero = LevelManager.Ins.CurrentHero;
		int life = hero.life;
		TestConfig.Ins.alwaysDefend = false;
		GeneralData.DEFENCE_BOSS_APPEAR_RATE = -1;
		Assert.True(WaitUntil(() => hero.life < life, 6f), "the boss did not strike");
		Assert.False(Defence_M.Ins.tapButton.activeSelf);
		Assert.True(WaitUntil(RoundOpen, 3f));
		Assert.Equal(LevelManager.Ins.mValidNodes.Length, CardsManager.Ins.cCard.lineR.positionCount);
		TraceSpell();
		Assert.True(WaitUntil(() => boss.life == boss.totalLife - 4, 2f), "no strike after the failed defence");
		NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WithNoHeartLeftTheTapToReviveBarSavesTheHeroOrLeavesTheContinuePopup(bool _fill)
	{
		Launch();
		StartRun();
		GeneralData.TAP_TO_REVIVE_APPEAR_RATE = 101;
		Hero hero = LevelManager.Ins.CurrentHero;
		hero.life = 0;
		Character enemy = LevelManager.Ins.currentEnemy;
		Assert.True(WaitUntil(() => Defence_M.Ins.tapButton.activeSelf, 8f), "no tap-to-revive bar");
		Assert.True(Defence_M.Ins.isDefending && !Defence_M.Ins.isDefendingInBoss);
		if (_fill)
		{
			FillTheTapBar();
			Assert.True(WaitUntil(() => enemy.life < enemy.totalLife, 2f), "the saved hero did not strike");
			Assert.False(Continue.Ins.continueMenu.activeSelf);
		}
		else
		{
			Assert.True(WaitUntil(() => Continue.Ins.continueMenu.activeSelf, 6f), "no continue popup");
			Do("click Continue.close", "wait 2");
			Assert.True(hero.grave.activeSelf);
			Assert.False(Defence_M.Ins.tapButton.activeSelf);
		}
		NoErrors();
	}
}

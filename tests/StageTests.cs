/*
 * xUnit tests that drive the game through GameTest's helpers and then assert on the state of the
 * game's singletons and on PlayerPrefs. The helpers are Launch, Do with text commands such as
 * "click X.method", "wait n", "draw 1 2" and "answer Yes", and WaitUntil with a timeout. The
 * private helpers build on one another. ClearStage and PlayMonsters reach and fight the boss,
 * OpenUpgrades leads into the next stage's purchase, and FillTheMeter and FillTheTapBar drive the
 * soul strike and the tap bar. Before acting, the tests set TestConfig and GeneralData fields so
 * that the steps that follow meet a fixed outcome.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The stages, from the boss through the upgrades to the next base, and the game complete; the
/// defence in a boss fight and the tap-to-revive bar; the soul strike; the tutorials of how to play.
/// </summary>
public class StageTests : GameTest
{
	/// <summary>
	/// Kills the stage's monsters and its boss (one hit each with TestConfig.oneShootSpell).
	/// </summary>
	void ClearStage()
	{
		// The loop ends only once the game lowers enemyCount to zero; each pass first waits for an
		// open round, and the test fails if none opens.
		while (LevelManager.Ins.enemyCount > 0)
		{
			Assert.True(WaitUntil(RoundOpen), "no monster to fight");
			KillEnemy();
		}
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 10f), "the boss never came");
		// The pause screen is checked with the boss up, and the text that Show returns must count
		// MONSTERS_TO_KILL marks; the game is resumed before the boss is hit.
		Do("click PauseManager.pauseGame");
		Assert.Contains("marks: " + GeneralData.MONSTERS_TO_KILL, Show());
		Do("click PauseManager.continueGame");
		// With oneShootSpell on, a single kill is expected to defeat the boss.
		KillEnemy();
		Assert.True(BossManager.Ins.isBossDefeated);
	}

	/// <summary>
	/// The stage popup's play, then the upgrades menu.
	/// </summary>
	void OpenUpgrades()
	{
		// The popup must be active and fully faded in, with alpha 1, before play is clicked.
		Assert.True(WaitUntil(() => LevelProgression.Ins.menu.activeSelf && LevelProgression.Ins.canvasMenu.alpha == 1f, 5f), "no stage popup");
		Do("click LevelProgression.onPlayClick");
		Assert.True(WaitUntil(() => UpgradesMngr.Ins.upgradesMenu.activeSelf, 2f), "no upgrades menu");
		// The upgrades menu's fade must finish within half a second of it turning active.
		Do("wait 0.5");
		Assert.Equal(1f, UpgradesMngr.Ins.upgradesMenuCanvasGroup.alpha);
	}

	/// <summary>
	/// The stage's last monster falls and the boss stands before the hero.
	/// </summary>
	void MeetTheBoss()
	{
		StartRun();
		// Setting the count to 1 makes the next kill the stage's last monster, so the boss follows
		// straight away.
		LevelManager.Ins.enemyCount = 1;
		KillEnemy();
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 10f), "the boss never came");
	}

	/// <summary>
	/// Waits up to 3 s for the tap button, then clicks it tapsToFill times, reading that count on
	/// each pass.
	/// </summary>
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
		// Each stage clears its monsters and boss; stage 5 leaves the loop before the upgrade
		// steps, since the game complete screen follows it.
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
			// Odd stages pay with 100 gold and even stages pay by video; stage 1 leaves 100 - 35 =
			// 65 gold, and stage 3 costs 65 and leaves 35.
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
			// Either way of paying must set PASIVE_COINS_RATE.
			Assert.True(UpgradesMngr.Ins.PASIVE_COINS_RATE);
			Assert.True(WaitUntil(() => UxManager.Ins.newBaseLabel.gameObject.activeSelf, 3f), "no new base label");
			Assert.True(WaitUntil(RoundOpen, 10f), "the next stage's monsters never came");
			// The base grows by one per stage: after stage 1 it is 5 and the card has 5 vertices,
			// and after stage 4 it is 8.
			Assert.Equal(stage + 4, Game.c_Base_value);
			Assert.Equal(stage + 4, CardsManager.Ins.cCard.vertexPosList.Count);
			Assert.Contains(LevelManager.Ins.currentEnemy, EnemyPool.Ins.enList);
		}

		Assert.True(WaitUntil(() => GameComplete_M.Ins.gameCompleteObj.activeSelf, 5f), "no game complete screen");
		// The hero's GAME_COMPLETED_TIMES key counts this one completion.
		Assert.Equal(1, PlayerPrefs.GetInt(Game.getHeroId() + DataManager.GAME_COMPLETED_TIMES));
		int score = LevelManager.Ins.mScore;
		// After skip and play, the run restarts at level 1 with the base-4 pool, keeps the score
		// and gets 80% of the first hero data entry's spell time (10 would give 8).
		Do("wait 1", "click GameComplete_M.onSkipClick", "wait 1", "click LevelProgression.onPlayClick");
		Assert.True(WaitUntil(RoundOpen, 5f), "no run after the game complete");
		Assert.Equal(1, Game.c_Level);
		Assert.Contains(LevelManager.Ins.currentEnemy, EnemyPool.Ins.enPool_Base4);
		Assert.Equal(score, LevelManager.Ins.mScore);
		Assert.Equal(LevelManager.Ins.heroDataList[0][2] * 80 / 100, LevelManager.Ins.timeResult);
		Do("click PauseManager.pauseGame", "click PauseManager.onExitClick", "answer Yes", "wait 2");
		Assert.Contains("star: bronceStar", Show());
		NoErrors();
	}

	/// <summary>
	/// The stage's monsters, each coming in alive and falling to one trace, up to the boss; the last
	/// to fall.
	/// </summary>
	Character PlayMonsters()
	{
		// Stays null if MONSTERS_TO_KILL is 0; otherwise ends as the last monster killed.
		Character enemy = null;
		for (int i = 0; i < GeneralData.MONSTERS_TO_KILL; i++)
		{
			// The lambda reads currentEnemy on each poll, so it waits for the next monster to
			// replace the dead one.
			Assert.True(WaitUntil(() => RoundOpen() && !LevelManager.Ins.currentEnemy.getDeadStatus(), 10f), "monster " + (i + 1) + " came dead");
			enemy = LevelManager.Ins.currentEnemy;
			// Each monster must arrive at full life and die to a single trace within 2 s.
			Assert.Equal(enemy.totalLife, enemy.life);
			TraceSpell();
			Assert.True(WaitUntil(() => enemy.getDeadStatus(), 2f), "monster " + (i + 1) + " took no hit");
		}
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 10f), "the boss never came");
		return enemy;
	}

	/// <summary>
	/// The monster given comes first and last in the stage's monsters drawn.
	/// </summary>
	void ComesFirstAndLast(List<Character> _pool, Character _enemy)
	{
		// The chained assignment writes the monster's index in _pool into the first and the last
		// slot of levelEnemiesList; it has to run before the click that starts the stage draws its
		// monsters.
		EnemyPool.Ins.levelEnemiesList[0] = EnemyPool.Ins.levelEnemiesList[GeneralData.MONSTERS_TO_KILL - 1] = _pool.IndexOf(_enemy);
	}

	[Fact]
	public void StagesPlayedAgainAfterLeavingTheRunBringEveryMonsterAlive()
	{
		Launch();
		TestConfig.Ins.oneShootSpell = true;
		GeneralData.DEFENCE_BOSS_APPEAR_RATE = -1;
		StartRun();
		// The last monster killed in stages 1 and 2 is kept, and the replays force those monsters
		// to come first and last.
		Character fallen1 = PlayMonsters();
		KillEnemy();
		OpenUpgrades();
		Do("click UpgradesMngr.onPayWithVideoClick");
		Character fallen2 = PlayMonsters();
		// The run is left while stage 2's boss is up.
		Do("click PauseManager.pauseGame", "click PauseManager.onExitClick", "answer Yes", "wait 2");

		Do("click LevelProgression.callMenu", "wait 0.6");
		// The slots are set after the menu opens and before play, so the replayed stage 1 uses
		// them.
		ComesFirstAndLast(EnemyPool.Ins.enPool_Base4, fallen1);
		Do("click LevelProgression.onPlayClick");
		PlayMonsters();
		KillEnemy();
		OpenUpgrades();
		ComesFirstAndLast(EnemyPool.Ins.enPool_Base5, fallen2);
		Do("click UpgradesMngr.onPayWithVideoClick");
		PlayMonsters();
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
		// 34 gold is one below the 35 price, so paying with gold opens gems-to-gold and leaves the
		// gold and the coins rate untouched.
		LevelManager.Ins.roundGold = 34;
		Do("click UpgradesMngr.onPayWithGoldClick");
		Assert.True(IAP_M.Ins.gemsToGoldMenu.activeSelf);
		Assert.Equal(34, LevelManager.Ins.roundGold);
		Assert.False(UpgradesMngr.Ins.PASIVE_COINS_RATE);

		Do("click IAP_M.closeGemsToGoldPopup", "click UpgradesMngr.selectUpgrade GestureTime", "click UpgradesMngr.onPayWithVideoClick");
		Assert.True(UpgradesMngr.Ins.PASIVE_GESTURE_TIME);
		Assert.True(WaitUntil(RoundOpen, 10f), "no stage 2");
		// Stage 2's spell time is the second heroDataList entry's spell time plus
		// SPELL_TIME_MODIFIER, and the gold is still 34.
		Assert.Equal(LevelManager.Ins.heroDataList[1][2] + GeneralData.SPELL_TIME_MODIFIER, LevelManager.Ins.timeResult);
		Assert.Equal(34, LevelManager.Ins.roundGold);
		NoErrors();
	}

	[Fact]
	public void LeavingTheRunInTheDangerLabelsHoldCallsNoBossInTheMenu()
	{
		Launch();
		StartRun();
		LevelManager.Ins.enemyCount = 1;
		KillEnemy();
		Assert.True(WaitUntil(() => UxManager.Ins.dangerLabel.gameObject.activeSelf, 5f), "no danger label");
		// The run is left 0.42 s into the danger label, and 6 s later no boss may be active.
		Do("wait 0.42", "click PauseManager.pauseGame", "click PauseManager.onExitClick", "answer Yes", "wait 6");
		Assert.False(BossManager.Ins.isBossActive, "the boss came in the menu");
		NoErrors();
	}

	[Fact]
	public void TheBossDefenceFilledInTimeSavesTheHeroAndFailedLetsTheBossStrike()
	{
		Launch();
		MeetTheBoss();
		// Set only after the boss appears, so the next trace raises a defence event.
		TestConfig.Ins.alwaysDefend = true;
		Character boss = LevelManager.Ins.currentEnemy;
		TraceSpell();
		Assert.True(WaitUntil(() => Defence_M.Ins.isDefendingInBoss, 3f), "no defence event");
		// The spell's line is cleared while the defence runs.
		Assert.Equal(0, CardsManager.Ins.cCard.lineR.positionCount);
		FillTheTapBar();
		// A filled bar lets the hero strike, which takes 2 life off the boss.
		Assert.True(WaitUntil(() => boss.life == boss.totalLife - 2, 2f), "the saved hero did not strike");
		Assert.False(Defence_M.Ins.isDefending);

		Assert.True(WaitUntil(RoundOpen, 3f));
		TraceSpell();
		Assert.True(WaitUntil(() => Defence_M.Ins.tapButton.activeSelf, 3f), "no second defence event");
		Hero hero = LevelManager.Ins.CurrentHero;
		int life = hero.life;
		// Switched off only once the second bar is up, so this event still runs and is left to
		// time out unfilled.
		TestConfig.Ins.alwaysDefend = false;
		GeneralData.DEFENCE_BOSS_APPEAR_RATE = -1;
		Assert.True(WaitUntil(() => hero.life < life, 6f), "the boss did not strike");
		Assert.False(Defence_M.Ins.tapButton.activeSelf);
		Assert.True(WaitUntil(RoundOpen, 3f));
		// After the failed defence the line comes back with one position per valid node, and the
		// next trace brings the boss to totalLife - 4.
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
		Launch(("WitchHat", "010"), ("WitchRobe", "010"), ("WitchShirt", "010"));
		StartRun();
		// With no life left, the hero's bar must be the revive bar, which defends but not in a
		// boss fight.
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
			// Unfilled, the bar gives way to the continue popup with silverParticles on; closing
			// the popup shows the grave and hides the particles and the bar.
			Assert.True(WaitUntil(() => Continue.Ins.continueMenu.activeSelf, 6f), "no continue popup");
			Assert.True(LevelManager.Ins.silverParticles.activeSelf);
			Do("click Continue.close", "wait 2");
			Assert.True(hero.grave.activeSelf);
			Assert.False(LevelManager.Ins.silverParticles.activeSelf, "the set's particles stay over the grave");
			Assert.False(Defence_M.Ins.tapButton.activeSelf);
		}
		NoErrors();
	}
	/// <summary>
	/// Traces until the soul strike starts; its start time.
	/// </summary>
	float FillTheMeter()
	{
		// At most 12 traces, each followed by a wait of up to 3 s for the soul strike or for the
		// hero's attack to end; the returned time is taken when the loop sees the strike, so the
		// timing checks allow ±0.1 s.
		for (int i = 0; i < 12 && !SSManager.Ins.isActive(); i++)
		{
			Assert.True(WaitUntil(RoundOpen), "no round to trace in");
			TraceSpell();
			WaitUntil(() => SSManager.Ins.isActive() || !LevelManager.Ins.isHeroAttacking, 3f);
		}
		Assert.True(SSManager.Ins.isActive(), "the meter never filled");
		return Time.time;
	}

	[Fact]
	public void AFullMeterGivesTheSoulStrikeWhereAnyLineStrikesUntilItDrains()
	{
		Launch();
		StartRun();
		float start = FillTheMeter();
		Card card = CardsManager.Ins.cCard;
		Assert.True(UxManager.Ins.ssLabel.gameObject.activeSelf);
		// The soul strike plays the hero's "Base Layer.SS" state and swaps the card to
		// ssCardSprite.
		Assert.Equal(Animator.StringToHash("Base Layer.SS"), LevelManager.Ins.CurrentHero.mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash);
		Assert.Equal(card.ssCardSprite, card.GetComponent<SpriteRenderer>().sprite);

		Character enemy = LevelManager.Ins.currentEnemy;
		for (int i = 0; i < 10 && !enemy.getDeadStatus(); i++)
		{
			Assert.True(WaitUntil(RoundOpen, 2f), "no round in the soul strike");
			// During the soul strike the card has no line, and the two-node draw "draw 1 2" still
			// strikes; up to 10 draws must kill the monster.
			Assert.Equal(0, card.lineR.positionCount);
			Do("draw 1 2");
			WaitUntil(() => !LevelManager.Ins.isHeroAttacking || enemy.getDeadStatus(), 2f);
		}
		Assert.True(enemy.getDeadStatus(), "lines did not kill");
		Assert.True(WaitUntil(() => LevelManager.Ins.currentEnemy.isGoingToPos && !LevelManager.Ins.currentEnemy.getDeadStatus(), 2f));
		float walk = Time.time;
		Assert.True(WaitUntil(() => !LevelManager.Ins.currentEnemy.isGoingToPos, 1f));
		// The next monster's walk to its place must take 0.3 to 0.5 s.
		Assert.InRange(Time.time - walk, 0.3f, 0.5f);

		card.wasSsActive = true;
		Assert.True(WaitUntil(() => !SSManager.Ins.isActive(), 6f), "the soul strike never drained");
		// The soul strike lasts about 5 s from its start, after which the normal line and
		// cardSprite return.
		Assert.InRange(Time.time - start, 4.9f, 5.1f);
		Assert.True(WaitUntil(() => RoundOpen() && card.lineR.positionCount > 0, 2f), "no normal spell after the soul strike");
		Assert.Equal(card.cardSprite, card.GetComponent<SpriteRenderer>().sprite);
		NoErrors();
	}

	[Fact]
	public void TheSoulStrikeUpgradeAndStaffEachAddASecond()
	{
		Launch((Game.getHeroId(1) + "Current Staff", Game.STAFF_SS_VAL));
		StartRun();
		UpgradesMngr.Ins.PASIVE_SS_TIME = true;
		float start = FillTheMeter();
		Assert.True(WaitUntil(() => !SSManager.Ins.isActive(), 9f), "the soul strike never drained");
		// The upgrade and the STAFF_SS_VAL staff each add a second, so the 5 s become 7 s.
		Assert.InRange(Time.time - start, 6.9f, 7.1f);
		NoErrors();
	}

	[Fact]
	public void HowToPlayShowsTheGestureSoulStrikeAndDefenceTutorialsOnStage1()
	{
		Launch((DataManager.KEY_TUTO_ACTIVE, 0));
		Do("click About.showAbout", "click TutorialManager.onHowToPlayClick");
		Assert.True(WaitUntil(() => TutorialManager.Ins.tutoriaObj.activeSelf && !LevelManager.Ins.blockDrawArea, 8f), "no gesture tutorial");
		// The gesture tutorial asks for nodes 1, 4, 2, and the hero loses no life during 8 s of
		// waiting.
		Assert.Equal(new[] { 1, 4, 2 }, LevelManager.Ins.mValidNodes);
		Hero hero = LevelManager.Ins.CurrentHero;
		int life = hero.life;
		Do("wait 8");
		Assert.Equal(life, hero.life);
		// Drawing the asked-for nodes closes the tutorial, hurts the monster and stores
		// KEY_GES_TUTO_VIEWED as 1.
		Do("draw 1 4 2", "wait 0.3");
		Assert.False(TutorialManager.Ins.tutoriaObj.activeSelf);
		Assert.True(LevelManager.Ins.currentEnemy.life < LevelManager.Ins.currentEnemy.totalLife);
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_GES_TUTO_VIEWED));

		FillTheMeter();
		// Reaching the soul strike opens its tutorial, and a two-node draw closes it and stores
		// KEY_SS_TUTO_VIEWED.
		Assert.True(TutorialManager.Ins.SsTutoState && TutorialManager.Ins.tutoriaObj.activeSelf, "no soul strike tutorial");
		Assert.True(WaitUntil(RoundOpen, 2f));
		Do("draw 1 2", "wait 0.3");
		Assert.False(TutorialManager.Ins.tutoriaObj.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_SS_TUTO_VIEWED));
		Assert.True(WaitUntil(() => !SSManager.Ins.isActive(), 6f));

		Assert.True(WaitUntil(RoundOpen, 3f));
		LevelManager.Ins.enemyCount = 1;
		KillEnemy();
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 10f), "the boss never came");
		TestConfig.Ins.alwaysDefend = true;
		TraceSpell();
		Assert.True(WaitUntil(() => Defence_M.Ins.tapButton.activeSelf, 4f), "no defence event");
		// The defence tutorial shows the tap hand, and its bar must still be up after 6 s of
		// waiting.
		Assert.True(Defence_M.Ins.tapHand.gameObject.activeSelf);
		Do("wait 6");
		Assert.True(Defence_M.Ins.tapButton.activeSelf, "the defence tutorial ran out of time");
		FillTheTapBar();
		Assert.True(WaitUntil(() => !Defence_M.Ins.isDefending, 1f));
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_DEFENCE_TUTO_VIEWED));
		NoErrors();
	}

	[Fact]
	public void HowToPlayWithAnotherHeroChosenTakesTheWitchAfterTheFade()
	{
		Launch((DataManager.KEY_TUTO_ACTIVE, 0));
		Do("click CharacterSelection.nextChar", "wait 1", "click About.showAbout", "click TutorialManager.onHowToPlayClick");
		// After nextChar, c_Hero is 1, and the tutorial's current hero is the one named by
		// Game.getHeroId(1).
		Assert.Equal(1, Game.c_Hero);
		Assert.True(WaitUntil(() => TutorialManager.Ins.tutoriaObj.activeSelf && !LevelManager.Ins.blockDrawArea, 8f), "no gesture tutorial");
		Assert.Equal(Game.getHeroId(1), LevelManager.Ins.CurrentHero.name);
		Assert.False(About.Ins.howToPlayLaunched);
		NoErrors();
	}
}

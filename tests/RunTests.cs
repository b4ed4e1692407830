/*
 * Plays the first stage through its traced spells. A correct trace strikes and scores, while a
 * wrong or late one does not, and the spell timer running out costs hearts until the continue
 * popup opens. The tests read the spell's points from LevelManager.mValidNodes and draw them with
 * the "draw" command, then wait on game state within time limits.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A run through the first stage's monsters.
/// </summary>
public class RunTests : GameTest
{
	[Fact]
	public void TracingTheSpellStrikesKillsAndBringsTheNextMonster()
	{
		Launch();
		StartRun();
		Assert.Contains("screen: game", Show());
		Character first = LevelManager.Ins.currentEnemy;
		int[] spell = LevelManager.Ins.mValidNodes;
		// A spell of n lines joins n + 1 points.
		Assert.Equal(LevelManager.Ins.spellLines + 1, spell.Length);

		TraceSpell();
		Assert.True(WaitUntil(() => first.life < first.totalLife, 2f), "the trace did not strike");
		Assert.True(WaitUntil(RoundOpen, 2f));
		Assert.True(LevelManager.Ins.mScore > 0);
		Assert.True(SSManager.Ins.ssBar.fillAmount > 0);

		KillEnemy();
		// One kill takes the monster count down by one from MONSTERS_TO_KILL and gives one level
		// gem.
		Assert.Equal(GeneralData.MONSTERS_TO_KILL - 1, LevelManager.Ins.enemyCount);
		Assert.Equal(1, GemsManager.Ins.LevelGemsToGive);
		Assert.True(WaitUntil(() => LevelManager.Ins.currentEnemy != first && RoundOpen(), 5f), "no next monster");
		NoErrors();
	}
	[Fact]
	public void AWrongTraceErrsAndTheTimeOutCostsAHeartUntilTheContinuePopup()
	{
		Launch();
		GeneralData.TAP_TO_REVIVE_APPEAR_RATE = 0;
		StartRun();
		Character enemy = LevelManager.Ins.currentEnemy;
		Hero hero = LevelManager.Ins.CurrentHero;
		// The copy is reversed so that the level's own node list stays intact, and the reversed
		// order is rejected as a spell.
		int[] wrong = (int[])LevelManager.Ins.mValidNodes.Clone();
		System.Array.Reverse(wrong);

		Do("draw " + string.Join(" ", wrong));
		Assert.Contains("Spell error: " + string.Join(",", wrong), output.ToString());
		Assert.False(LevelManager.Ins.isHeroAttacking);
		// The dots hide on the error and are all back 0.25 s later, and the monster is untouched.
		Assert.DoesNotContain(BaseManager.Ins.getSpellDotList(), d => d.activeSelf);
		Do("wait 0.25");
		Assert.All(BaseManager.Ins.getSpellDotList(), d => Assert.True(d.activeSelf));
		Assert.Equal(enemy.totalLife, enemy.life);

		int life = hero.life;
		Assert.True(WaitUntil(() => hero.life < life, 8f), "the time out cost no heart");
		Assert.Equal(life - 1, hero.life);
		// With 2 hearts, the time out leaves 1: heartList[1] is switched off while heartList[0]
		// stays on, so hearts go out from the highest index down.
		Assert.False(LevelManager.Ins.heartList[life - 1].activeSelf);
		Assert.True(LevelManager.Ins.heartList[0].activeSelf);
		Assert.True(RoundOpen());
		Assert.True(LevelManager.Ins.timeToShow > LevelManager.Ins.timeResult - 100, "the new round has no fresh timer");

		Assert.True(WaitUntil(() => Continue.Ins.continueMenu.activeSelf, 20f), "no continue popup");
		Assert.Equal(0, hero.life);
		Do("wait 0.1");
		// After the popup opens, the hero's animator and every set animator are stopped at speed
		// 0, and the monster has taken no damage.
		Assert.Equal(0f, hero.mAnimator.speed);
		Assert.All(hero.mSetAdmin.setListAnim, a => Assert.Equal(0f, a.speed));
		Assert.Equal(enemy.totalLife, enemy.life);
		NoErrors();
	}

	[Fact]
	public void ALonePointOrALateTraceIsNoSpellAndAPointPassedAgainCountsOnce()
	{
		Launch();
		StartRun();
		Character enemy = LevelManager.Ins.currentEnemy;
		int[] spell = LevelManager.Ins.mValidNodes;
		Do("draw " + spell[0]);
		// A single point is no spell. Waiting until the monster attacks makes the next full trace
		// late, so it neither errs nor strikes.
		Assert.True(WaitUntil(() => LevelManager.Ins.isEnemyAttacking, 6f));
		Do("draw " + string.Join(" ", spell), "wait 0.3");
		Assert.DoesNotContain("Spell error", output.ToString());
		Assert.Equal(enemy.totalLife, enemy.life);

		Assert.True(WaitUntil(RoundOpen, 3f));
		// Here spell[0] comes again after spell[1]. The repeat is ignored and the rest, from
		// spell[2] on, completes the spell.
		Do("draw " + spell[0] + " " + spell[1] + " " + spell[0] + " " + string.Join(" ", spell[2..]));
		Assert.True(WaitUntil(() => enemy.life < enemy.totalLife, 2f), "the trace did not strike");
		NoErrors();
	}
}

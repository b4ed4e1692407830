using UnityEngine;
using Xunit;

/// <summary>
/// Job 5: a run through the first stage's monsters.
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
		Assert.Equal(LevelManager.Ins.spellLines + 1, spell.Length);

		TraceSpell();
		Assert.True(WaitUntil(() => first.life < first.totalLife, 2f), "the trace did not strike");
		Assert.True(WaitUntil(RoundOpen, 2f));
		Assert.True(LevelManager.Ins.mScore > 0);
		Assert.True(SSManager.Ins.ssBar.fillAmount > 0);

		KillEnemy();
		Assert.Equal(GeneralData.MONSTERS_TO_KILL - 1, LevelManager.Ins.enemyCount);
		Assert.Equal(1, GemsManager.Ins.LevelGemsToGive);
		Assert.True(WaitUntil(() => LevelManager.Ins.currentEnemy != first && RoundOpen(), 5f), "no next monster");
		NoErrors();
	}
}

/*
 * Drives the result screen after a run ends and checks what it records and gives: the best score
 * and its report, the level gems counting up, the chest video, and the share and invite gems. Each
 * test launches, starts a run, lets it end through the shared ServiceTest helpers and clicks the
 * screen's buttons by name. It then reads the outcome from PlayerPrefs, the gem count, the social
 * calls and the text of Show().
 */
using Firebase.Invites;
using UnityEngine;
using Xunit;

/// <summary>
/// The result screen and its chest, share and invite.
/// </summary>
public class ResultTests : ServiceTest
{
	[Fact]
	public void TheResultKeepsAndReportsTheBestScoreAndCountsTheLevelGemsUp()
	{
		// The stored best is 5, so the score from one kill beats it and becomes both the saved and
		// the reported best.
		Launch(("GemsAmount", 10), ("BestScore", 5));
		StartRun();
		KillEnemy();
		int score = LevelManager.Ins.mScore;
		Assert.True(score > 5);
		OutOfHearts();
		Do("click Continue.close");
		Assert.True(WaitUntil(() => ResultScreen.Ins.resultMenu.activeSelf, 3f));
		// One kill gives one level gem, hence "gems 1".
		Assert.Contains("result: score " + score + "  best " + score + "  gems 1", Show());
		Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));
		Assert.Equal(score, Social.BestScores[AchievementManager.KEY_LEADERBOARDS]);

		// The panel slides in, then the gems count up from the old total.
		Assert.True(WaitUntil(() => LootManager.Ins.isIncrementingGold, 1f));
		// The stored total is already 10 + 1 = 11 while the label still shows the old 10. The
		// label only reaches 11 when the count-up ends, and by then the level gems are used up.
		Assert.Equal(11, DataManager.Ins.getGems());
		Assert.Equal("10", MainMenuManager.Ins.currGemText.text);
		Assert.True(WaitUntil(() => !LootManager.Ins.isIncrementingGold, 1f));
		Assert.Equal("11", MainMenuManager.Ins.currGemText.text);
		Assert.Equal(0, GemsManager.Ins.LevelGemsToGive);

		// Retry must clear the grave and reset the score to 0 for the new run.
		Do("click ResultScreen.rerty");
		Assert.True(WaitUntil(RoundOpen), "the retry did not start a run");
		Assert.False(LevelManager.Ins.CurrentHero.grave.activeSelf);
		Assert.Equal(0, LevelManager.Ins.mScore);
		NoErrors();
	}

	[Fact]
	public void ALowerScoreKeepsTheBestUnreported()
	{
		// A best of 100 stays unbeaten, so it is neither overwritten nor sent to the leaderboard,
		// and BestScores stays empty.
		Launch(("BestScore", 100));
		StartRun();
		ToResult();
		Assert.Contains("best 100", Show());
		Assert.Equal(100, PlayerPrefs.GetInt("BestScore"));
		Assert.Empty(Social.BestScores);
		NoErrors();
	}

	[Fact]
	public void TheChestOpensToAVideoThatGivesChestGemsOnce()
	{
		Launch();
		StartRun();
		// A rate of 100 with a minimum of -1 makes the chest appear on any score.
		GeneralData.chestAppearRate = 100;
		GeneralData.chestAppearMinScore = -1;
		ToResult();
		Assert.True(ResultScreen.Ins.chestObj.activeInHierarchy);
		Assert.True(WaitUntil(() => ChestButton.Ins.chestShine.activeSelf, 1f), "the chest entrance did not shine");

		Do("click ChestButton.onChestClick", "wait 0.6");
		Assert.True(WatchAdForCoins.Ins.chestMenu.activeSelf);
		Do("click WatchAdForCoins.onWatchAdClick", "wait 0.3");
		// The player started with no gems, so the total equals exactly the chest reward.
		Assert.Equal(GeneralData.chestCoinstoGive, DataManager.Ins.getGems());
		Assert.False(WatchAdForCoins.Ins.chestMenu.activeSelf);

		// A second click on the chest opens no menu, because the reward is given once per result.
		Do("click ChestButton.onChestClick", "wait 0.6");
		Assert.False(WatchAdForCoins.Ins.chestMenu.activeSelf);
		Do("click ResultScreen.goToMainMenu", "wait 2");
		Assert.False(ResultScreen.Ins.chestObj.activeInHierarchy);
		Assert.False(Game.isIngame());
		NoErrors();
	}

	[Theory]
	[InlineData(0, -1)]
	[InlineData(100, 0)]
	public void NoChestBelowTheRateOrTheMinimumScore(int _rate, int _minScore)
	{
		Launch();
		StartRun();
		GeneralData.chestAppearRate = _rate;
		GeneralData.chestAppearMinScore = _minScore;
		ToResult();
		Assert.False(ResultScreen.Ins.chestObj.activeSelf);
		NoErrors();
	}

	[Fact]
	public void BackFromSharingGivesShareGemsOnceAndAnInviteGivesInviteGemsOnce()
	{
		Launch();
		StartRun();
		ToResult();
		Do("click ResultScreen.shareToFacebook");
		Assert.Contains("[Share] Facebook: I scored 0 points!", output.ToString());
		// Facebook gives the share gems and the menu comes back fully visible. Twitter and the
		// share sheet then log their share but add nothing, since the share reward is once per
		// result.
		Assert.Equal(GeneralData.SHARE_GEMS_TO_GIVE, DataManager.Ins.getGems());
		Assert.Equal(1f, ResultScreen.Ins.menuCanvasGroup.alpha);
		Do("click ResultScreen.shareToTwitter", "click ResultScreen.openShareDialog");
		Assert.Contains("[Share] Twitter:", output.ToString());
		Assert.Contains("[Share] Share sheet:", output.ToString());
		Assert.Equal(GeneralData.SHARE_GEMS_TO_GIVE, DataManager.Ins.getGems());

		// Both invites are sent, yet only the first one pays.
		Do("click ResultScreen.onInviteClick", "click ResultScreen.onInviteClick");
		Assert.Equal(2, FirebaseInvites.InvitesSent);
		Assert.Equal(GeneralData.SHARE_GEMS_TO_GIVE + GeneralData.INVITE_GEMS_TO_GIVE, DataManager.Ins.getGems());

		// The next result screen gives them again.
		Do("click ResultScreen.rerty");
		Assert.True(WaitUntil(RoundOpen));
		ToResult();
		Do("click ResultScreen.openShareDialog", "click ResultScreen.onInviteClick");
		// The doubled total shows that both rewards were given a second time on the new result
		// screen, this time through the share sheet.
		Assert.Equal(2 * (GeneralData.SHARE_GEMS_TO_GIVE + GeneralData.INVITE_GEMS_TO_GIVE), DataManager.Ins.getGems());
		NoErrors();
	}
}

/*
 * Covers what surrounds a run: the continue popup with its rising gold cost and one video per
 * stage, the grave and result screen, sign-in to the games service, the cloud save and its
 * comparison with the device, and the interstitial and rewarded ads. ServiceTest adds the shared
 * steps: letting the hearts run out, reaching the result screen and writing the cloud copy as a
 * JSON file. Launch takes key/value pairs that the assertions later read back through PlayerPrefs,
 * so a test can start from a chosen gem total, best score or sign-in flag. Store, share and ad
 * activity is checked through counters and logged lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// What the continue, result and service tests share: the hearts running out and the result.
/// </summary>
public abstract class ServiceTest : GameTest
{
	/// <summary>
	/// Lets the spell time run out until the continue popup opens (no tap-to-revive roll).
	/// </summary>
	protected void OutOfHearts()
	{
		GeneralData.TAP_TO_REVIVE_APPEAR_RATE = 0;
		// The limit is up to 40 s, because every heart has to be lost to the spell timer first.
		Assert.True(WaitUntil(() => Continue.Ins.continueMenu.activeSelf, 40f), "the continue popup never opened");
	}

	/// <summary>
	/// Out of hearts, the popup closed: the grave, then the result screen slid in.
	/// </summary>
	protected void ToResult()
	{
		OutOfHearts();
		Do("click Continue.close");
		// The back button is waited for as well, so the result panel has finished sliding in
		// before a test clicks its buttons.
		Assert.True(WaitUntil(() => ResultScreen.Ins.resultMenu.activeSelf && ResultScreen.Ins.backButton.activeSelf, 5f), "no result screen");
	}

	protected string CloudFile => Path.Combine(saveDir, "Cloud.json");

	protected void WriteCloud(string _data)
	{
		Directory.CreateDirectory(saveDir);
		// The cloud copy is one JSON object whose "SC_CloudSave" entry holds the comma-separated
		// key=value string that the game compares and loads.
		File.WriteAllText(CloudFile, JsonSerializer.Serialize(new Dictionary<string, string> { { "SC_CloudSave", _data } }));
	}
}

/// <summary>
/// The continue popup, the games service, the cloud save and the ads.
/// </summary>
public class ServiceTests : ServiceTest
{
	[Fact]
	public void OutOfHeartsTheClosedContinuePopupLeadsToTheGraveAndTheResult()
	{
		Launch();
		StartRun();
		OutOfHearts();
		Assert.Contains("screen: continue (time frozen)", Show());
		// The first continue costs 30 gold and the video is still available.
		Assert.Contains("continue: cost 30  video: available", Show());
		Assert.Equal(0, LevelManager.Ins.CurrentHero.life);

		Do("click Continue.close");
		// Closing the popup restores the normal time scale that it had frozen.
		Assert.Equal(1f, Time.timeScale);
		// The death clip ends in the grave, and the grave then opens the result screen.
		Assert.True(WaitUntil(() => LevelManager.Ins.CurrentHero.grave.activeInHierarchy, 1f), "the Hit clip did not end in the grave");
		Assert.True(LevelManager.Ins.CurrentHero.getDeadStatus());
		Assert.True(WaitUntil(() => ResultScreen.Ins.resultMenu.activeSelf, 2f), "the grave did not call the result");
		NoErrors();
	}

	[Fact]
	public void EachGoldContinueCostsMoreAndTooLittleGoldOpensGemsToGold()
	{
		Launch(("GemsAmount", 20));
		StartRun();
		OutOfHearts();
		Do("click Continue.onPayWithGoldClick");
		Assert.Equal(0, LevelManager.Ins.roundGold);
		Do("wait 1");
		Assert.False(Continue.Ins.continueMenu.activeSelf);
		Assert.False(LevelManager.Ins.CurrentHero.getDeadStatus());

		OutOfHearts();
		// The second gold continue costs 45 instead of 30.
		Assert.Equal("45", Continue.Ins.coinsText.text);
		Do("click Continue.onPayWithGoldClick");
		// With too little gold, the gems-to-gold menu opens over the continue popup, which stays
		// open.
		Assert.True(IAP_M.Ins.gemsToGoldMenu.activeSelf);
		Assert.True(Continue.Ins.continueMenu.activeSelf);

		// The swap takes all 20 gems and gives GEMS_TO_GOLD_VAL gold, from which the 45 is paid.
		// That makes two continues taken.
		Do("click IAP_M.onGemsToCoinsClick", "click Continue.onPayWithGoldClick");
		Assert.Equal(0, DataManager.Ins.getGems());
		Assert.Equal(GeneralData.GEMS_TO_GOLD_VAL - 45, LevelManager.Ins.roundGold);
		Do("wait 1");
		Assert.False(Continue.Ins.continueMenu.activeSelf);
		Assert.Equal(2, Continue.Ins.continuesCount);
		NoErrors();
	}

	[Fact]
	public void TheVideoContinueIsOnceAStageAndANewRunStartsTheCostAndTheVideoOver()
	{
		Launch();
		StartRun();
		OutOfHearts();
		// One gold continue comes first and then the video, so the video still works after a paid
		// continue.
		Do("click Continue.onPayWithGoldClick", "wait 1");
		OutOfHearts();
		Do("click Continue.onPayWithVideo", "wait 1");
		Assert.False(Continue.Ins.continueMenu.activeSelf);
		Assert.Equal(1, Advertisement.RewardedVideosShown);
		Assert.True(Game.AD_LEVEL_BASE_4);

		OutOfHearts();
		// A second video on the same stage is refused: the popup stays open and no further video
		// is shown.
		Assert.Contains("video: used", Show());
		Do("click Continue.onPayWithVideo");
		Assert.True(Continue.Ins.continueMenu.activeSelf);
		Assert.Equal(1, Advertisement.RewardedVideosShown);
		// levelAdUsed is checked for stage 2 and then set back, which shows that the use is stored
		// per stage.
		Game.c_Level = 2;
		Assert.False(Continue.Ins.levelAdUsed());
		Game.c_Level = 1;

		// A new run started by retry brings back the 30 cost and the video.
		Do("click Continue.close");
		Assert.True(WaitUntil(() => ResultScreen.Ins.resultMenu.activeSelf, 5f));
		Do("click ResultScreen.rerty");
		Assert.True(WaitUntil(RoundOpen));
		OutOfHearts();
		Assert.Contains("continue: cost 30  video: available", Show());
		NoErrors();
	}

	[Fact]
	public void SignedInAtLaunchTheToggleSignsOutAndInAndTheButtonsFollow()
	{
		Launch();
		Assert.True(LocalSignIn.SignedIn);
		Do("click GooglePlay.showLeaders", "click GooglePlay.showAchievements");
		Assert.Contains("[GameServices] leaderboard", output.ToString());
		Assert.Contains("[Social] achievements", output.ToString());

		StartRun();
		// With one enemy left and one-shot spells, a single kill brings the boss, and the boss's
		// death gives the stage 1 achievement.
		TestConfig.Ins.oneShootSpell = true;
		LevelManager.Ins.enemyCount = 1;
		KillEnemy();
		Assert.True(WaitUntil(() => BossManager.Ins.isBossActive && RoundOpen(), 20f), "no boss");
		KillEnemy();
		Assert.True(WaitUntil(() => Social.AchievementProgress.ContainsKey(AchievementManager.KEY_LEVEL_CLEAR_1), 3f), "no stage achievement");

		// The toggle is in the settings of the main menu.
		Launch();
		// Toggling off signs out, stores 1 under KEY_GOOGLE_PLAY and disables the leaderboard
		// button. Toggling back on stores 0.
		Do("click SettingsGame.showSettings", "click ServicesM.AndroidToggleConnection");
		Assert.False(LocalSignIn.SignedIn);
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_GOOGLE_PLAY));
		Assert.False(ServicesM.Ins.leadersBtn.GetComponent<UnityEngine.UI.Button>().interactable);

		// Signed out by the player: the next launch does not sign in.
		Launch();
		// With that flag at 1, the next launch stays signed out.
		Assert.False(LocalSignIn.SignedIn);
		Do("click SettingsGame.showSettings", "click ServicesM.AndroidToggleConnection");
		Assert.True(LocalSignIn.SignedIn);
		Assert.Equal(0, PlayerPrefs.GetInt(DataManager.KEY_GOOGLE_PLAY));
		Assert.True(ServicesM.Ins.leadersBtnRes.GetComponent<UnityEngine.UI.Button>().interactable);
		NoErrors();
	}

	[Fact]
	public void TheFirstSignInComparesWithTheCloudCopyAndTheCloudSideWins()
	{
		// The device's 5 gems and best of 0 differ from the cloud's 50 and 20, so the conflict
		// popup opens at the first sign-in.
		WriteCloud("BestScore=20,GemsAmount=50,WitchSilverHat=1,SaveDate=2024/01/02");
		Launch(("GemsAmount", 5));
		Assert.Contains("conflict: device gems 5 best 0  cloud gems 50 best 20", Show());
		Do("click GooglePlay.onChooseCloudClick");
		Assert.False(GooglePlay.Ins.conflictPopup.activeSelf);
		Assert.Equal(50, DataManager.Ins.getGems());
		// Choosing the cloud takes its gems and its silver hat.
		Assert.Equal(1, PlayerPrefs.GetInt("WitchSilverHat"));

		// Checked once: signing out and in again does not compare again.
		Do("click SettingsGame.showSettings", "click ServicesM.AndroidToggleConnection", "click ServicesM.AndroidToggleConnection");
		// The check is stored as done, so signing out and back in opens neither popup.
		Assert.False(GooglePlay.Ins.conflictPopup.activeSelf || GooglePlay.Ins.sameDataMenu.activeSelf);

		// Gems earned are saved as the cloud string.
		Do("click SettingsGame.hideSettings");
		StartRun();
		ToResult();
		Do("click ResultScreen.onInviteClick");
		// The invite rewrites the cloud copy, which now holds 53 gems: the 50 taken from the cloud
		// plus what this run and the invite added.
		Assert.Contains("GemsAmount=53,", File.ReadAllText(CloudFile));
		NoErrors();
	}

	[Fact]
	public void TheDeviceSideIsSavedToTheCloudAndSameDataIsOnlyNoticedInTheSettings()
	{
		WriteCloud("BestScore=20,GemsAmount=50,SaveDate=2024/01/02");
		Launch(("GemsAmount", 5));
		// Choosing the device keeps its 5 gems and overwrites the cloud copy with the device
		// values.
		Do("click GooglePlay.onChooseLocalClick");
		Assert.Equal(5, DataManager.Ins.getGems());
		Assert.Contains("BestScore=0,GemsAmount=5,", File.ReadAllText(CloudFile));

		// The same data after a sign-in from the settings: the notice.
		PlayerPrefs.SetInt(DataManager.KEY_CLOUD_DATA_CHECKED, 0);
		Launch((DataManager.KEY_GOOGLE_PLAY, 1));
		Do("click SettingsGame.showSettings", "click ServicesM.AndroidToggleConnection");
		Assert.False(GooglePlay.Ins.conflictPopup.activeSelf);
		// When the player signs in from the settings, the matching data brings the up-to-date
		// notice.
		Assert.Contains("notice: Your cloud data is up to date", Show());

		// The same data at launch, the settings closed: checked without a notice.
		PlayerPrefs.SetInt(DataManager.KEY_CLOUD_DATA_CHECKED, 0);
		// When signed in at launch with the settings closed, the same data marks the check done
		// without showing anything.
		Launch((DataManager.KEY_GOOGLE_PLAY, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_CLOUD_DATA_CHECKED));
		Assert.False(GooglePlay.Ins.sameDataMenu.activeSelf || GooglePlay.Ins.conflictPopup.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheCloudStringKeepsGemsFromTheCloudAndOtherKeysOnlyGoUp()
	{
		Launch(("BestScore", 30), ("GemsAmount", 40), ("MageUnlocked", 1), ("WitchGoldHat", 0));
		string saved = DataManager.Ins.getCloudSaveString();
		// The string begins with BestScore, GemsAmount and MageGoldHat, and it ends with a
		// SaveDate field written as digits separated by slashes.
		Assert.StartsWith("BestScore=30,GemsAmount=40,MageGoldHat=0,", saved);
		Assert.Contains(",MageUnlocked=1,", saved);
		Assert.Matches(",SaveDate=\\d{4}/\\d\\d/\\d\\d$", saved);

		// Worked through: the cloud best of 10 loses to the local 30, the cloud's 7 gems replace
		// the local 40, MageUnlocked stays 1 against the cloud's 0, and WitchGoldHat rises from 0
		// to 1.
		DataManager.Ins.updateLocalWithClousdString("BestScore=10,GemsAmount=7,MageUnlocked=0,WitchGoldHat=1,SaveDate=2024/01/02");
		Assert.Equal(30, PlayerPrefs.GetInt("BestScore"));
		Assert.Equal(7, PlayerPrefs.GetInt("GemsAmount"));
		Assert.Equal(1, PlayerPrefs.GetInt("MageUnlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("WitchGoldHat"));
		NoErrors();
	}

	[Theory]
	[InlineData("BestScore=30,GemsAmount=40,SaveDate=1999/01/01", false, true)]
	[InlineData("BestScore=30,GemsAmount=41,SaveDate=1999/01/01", true, false)]
	[InlineData("BestScore=30,GemsAmount", false, false)]
	public void TheCloudComparisonCountsOnlyNumbersThatDiffer(string _cloud, bool _conflict, bool _same)
	{
		Launch(("BestScore", 30), ("GemsAmount", 40), (DataManager.KEY_GOOGLE_PLAY, 1));
		Do("click SettingsGame.showSettings");
		// Row one differs only in SaveDate and counts as the same data. Row two differs by one gem
		// and conflicts. Row three is cut off, opens nothing and leaves the checked flag at 0.
		DataManager.Ins.compareLocalWithClousdString(_cloud);
		Assert.Equal(_conflict, GooglePlay.Ins.conflictPopup.activeSelf);
		Assert.Equal(_same, GooglePlay.Ins.sameDataMenu.activeSelf);
		Assert.Equal(_conflict || _same ? 1 : 0, PlayerPrefs.GetInt(DataManager.KEY_CLOUD_DATA_CHECKED));
		NoErrors();
	}

	[Theory]
	[InlineData(null, 1)]
	[InlineData("removeads", 0)]
	[InlineData("removendouble", 0)]
	public void AnInterstitialComesEveryFewResultsUnlessAdsWereRemoved(string _removed, int _shown)
	{
		// Each row launches with no extra key, or with one of the two removal keys set to 1.
		Launch(_removed == null ? new (string, object)[0] : new (string, object)[] { (_removed, 1) });
		StartRun();
		// INTER_APPEAR_RATE_MAX results in a row are enough for one interstitial when ads are on.
		for (int i = 0; i < GeneralData.INTER_APPEAR_RATE_MAX; i++)
		{
			ToResult();
			Do("click ResultScreen.rerty");
			Assert.True(WaitUntil(RoundOpen), "no new run");
		}
		Assert.Equal(_shown, InterstitialAd.InterstitialsShown);
		// A shown interstitial leaves the counter below INTER_APPEAR_RATE_MIN. With ads removed,
		// the counter is not below it.
		Assert.Equal(_shown == 1, PlayerPrefs.GetInt(DataManager.INTERSTITIALS_TO_COUNTER) < GeneralData.INTER_APPEAR_RATE_MIN);
		NoErrors();
	}

	[Fact]
	public void LeavingARunFromThePauseCountsTowardsTheInterstitial()
	{
		// The counter starts one short of INTER_APPEAR_RATE_MAX, so leaving from the pause reaches
		// it, shows the ad and resets the counter to 0.
		Launch((DataManager.INTERSTITIALS_TO_COUNTER, GeneralData.INTER_APPEAR_RATE_MAX - 1));
		StartRun();
		Do("click PauseManager.pauseGame", "click PauseManager.onExitClick", "answer Yes", "wait 3");
		Assert.False(Game.isIngame());
		Assert.False(UnityAds_M.Ins.goingToMainMenuActivated);
		Assert.Equal(1, InterstitialAd.InterstitialsShown);
		Assert.Equal(0, PlayerPrefs.GetInt(DataManager.INTERSTITIALS_TO_COUNTER));
		NoErrors();
	}

	[Fact]
	public void TheInterstitialCounterShowsAtTheRateANewAdFollowsEachShownOrFailedOneAndAVideoTakesItsPlaceAfterSeveral()
	{
		Launch();
		UnityAds_M ads = UnityAds_M.Ins;
		// Starting from 0, INTER_APPEAR_RATE_MIN - 1 increments are not enough, and two more make
		// a show possible.
		for (int i = 1; i < GeneralData.INTER_APPEAR_RATE_MIN; i++)
		{
			ads.increaseInterstitialCounter();
		}
		Assert.False(ads.canShowInterstitial());
		ads.increaseInterstitialCounter();
		ads.increaseInterstitialCounter();
		Assert.True(ads.canShowInterstitial());

		InterstitialAd.FailNextLoad = true;
		// This first show succeeds and resets the counter to 0. The forced failure hits the load
		// that comes after it.
		ads.showInterstitial();
		Assert.Equal(1, InterstitialAd.InterstitialsShown);
		Assert.Equal(0, PlayerPrefs.GetInt(DataManager.INTERSTITIALS_TO_COUNTER));
		// The next ad failed to load: nothing is shown, the count is kept and a new ad is asked for.
		Player.Step();
		PlayerPrefs.SetInt(DataManager.INTERSTITIALS_TO_COUNTER, GeneralData.INTER_APPEAR_RATE_MAX);
		ads.showInterstitial();
		Assert.Equal(1, InterstitialAd.InterstitialsShown);
		Assert.Equal(GeneralData.INTER_APPEAR_RATE_MAX, PlayerPrefs.GetInt(DataManager.INTERSTITIALS_TO_COUNTER));

		// Each later show succeeds, up to TIMES_TO_SHOW_VIDEO interstitials in all.
		for (int shown = 2; shown <= GeneralData.TIMES_TO_SHOW_VIDEO; shown++)
		{
			Player.Step();
			PlayerPrefs.SetInt(DataManager.INTERSTITIALS_TO_COUNTER, GeneralData.INTER_APPEAR_RATE_MAX);
			ads.showInterstitial();
			Assert.Equal(shown, InterstitialAd.InterstitialsShown);
		}
		Player.Step();
		ads.showInterstitial();
		// Once that many interstitials have been shown, the next call plays a rewarded video
		// instead, resets interstitialShowCount to 0 and adds no gems.
		Assert.Equal(GeneralData.TIMES_TO_SHOW_VIDEO, InterstitialAd.InterstitialsShown);
		Assert.Equal(1, Advertisement.RewardedVideosShown);
		Assert.Equal(0, UnityAds_M.interstitialShowCount);
		Assert.Equal(0, DataManager.Ins.getGems());
		NoErrors();
	}
}

/*
 * Launches the game and checks the main menu's first screen and the saved flags, then relaunches
 * with saved gems, a completion count and a stage-jump unlock.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The start.
/// </summary>
public class StartTests : GameTest
{
	[Fact]
	public void LoadingLoadsGameAndTheMenuEntersInTheDeviceLanguage()
	{
		// A fresh launch shows 0 gems, no star and no banner, and stores KEY_LANG_SETTED and
		// KEY_INITIAL_GOLD as 1.
		Launch();
		string screen = Show();
		Assert.Contains("screen: main menu", screen);
		Assert.Contains("labels: How to play | Story | Score", screen);
		Assert.True(MainMenuManager.mainEntranceDone);
		Assert.Equal(0f, MainMenuManager.Ins.fadePanel.alpha);
		Assert.Equal(1f, MainMenuManager.Ins.playButtons.alpha);
		Assert.Equal("0", MainMenuManager.Ins.currGemText.text);
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_LANG_SETTED));
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_INITIAL_GOLD));
		Assert.False(GameComplete_M.Ins.starImage.enabled);
		Assert.False(SpellBaseJump.Ins.banner.activeSelf);

		// A relaunch after play: the gems, the hero's star and the stage-jump banner.
		Launch(("GemsAmount", 42), ("Witch" + DataManager.GAME_COMPLETED_TIMES, 2), ("Witch" + DataManager.STAGE_JUMP_3, GeneralData.BASE_JUMP_UNLOCK));
		Assert.Equal("42", MainMenuManager.Ins.currGemText.text);
		Assert.True(GameComplete_M.Ins.starImage.enabled);
		// Two completions give the silverStar sprite, and the banner's text is START_ON_3 taken
		// from LocalizationManager.
		Assert.Same(GameComplete_M.Ins.silverStar, GameComplete_M.Ins.starImage.sprite);
		Assert.Contains("banner: " + LocalizationManager.Ins.GetLocalizedValue(LocKeys.START_ON_3), Show());
		NoErrors();
	}
}

using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins.UI;
using Xunit;

/// <summary>
/// The menus: language, settings, hero choice, pause, story, the menu prompts, and the language
/// taken at the start.
/// </summary>
public class MenuTests : GameTest
{
	static string Loc(string _key)
	{
		return LocalizationManager.Ins.GetLocalizedValue(_key);
	}

	/// <summary>
	/// Korean and Japanese devices map to language indices 8 and 7; Italian has no file of its own
	/// and lands on index 0, whose label is English.
	/// </summary>
	[Theory]
	[InlineData("ko-KR", 8, "게임 방법")]
	[InlineData("ja-JP", 7, "遊び方")]
	[InlineData("it-IT", 0, "How to play")]
	public void FirstLaunchTakesTheDeviceLanguageLaterLaunchesTheStoredChoice(string _device, int _iter, string _howToPlay)
	{
		deviceCulture = _device;
		Launch();
		Assert.Equal(_iter, PlayerPrefs.GetInt(DataManager.KEY_LANG_ITER));
		Assert.Equal(_howToPlay, LocalizationLabels.Ins.howToPlay.text);

		// The second launch keeps the same prefs file, so the stored index wins over the new
		// Spanish device language.
		deviceCulture = "es-ES";
		Launch();
		Assert.Equal(_howToPlay, LocalizationLabels.Ins.howToPlay.text);
		NoErrors();
	}

	[Fact]
	public void TheFlagCyclesTheNineLanguagesWithTheirFontsAndKoreanImages()
	{
		Launch();
		// Moving to the next hero and waiting out the fade brings up the hard difficulty label, so
		// its font and text can be checked in every language.
		Do("click CharacterSelection.nextChar", "wait 0.5");
		LocalizationLabels labels = LocalizationLabels.Ins;
		// fonts[i] is the font expected after the i-th click, which lands on language (i + 1) % 9:
		// for example i = 6 gives index 7, Japanese, and i = 7 gives index 8, Korean.
		TMPro.TMP_FontAsset[] fonts = { labels.PixelAzureFont, labels.PixelAzureFont, labels.PixelAzureFont, labels.PixelAzureFont, labels.chineseFont, labels.chineseFont, labels.japFont, labels.koreanFont, labels.PixelAzureFont };
		string[] seen = new string[9];
		for (int i = 0; i < 9; i++)
		{
			Do("click LangManager.onLangClick", "wait 0.1");
			// Each click moves the stored index forward by one and wraps from 8 back to 0.
			Assert.Equal((i + 1) % 9, PlayerPrefs.GetInt(DataManager.KEY_LANG_ITER));
			seen[i] = labels.howToPlay.text;
			Assert.Same(LangManager.Ins.flagNormalList[(i + 1) % 9], LangManager.Ins.langButton.image.sprite);
			Assert.Same(fonts[i], labels.howToPlay.font);
			// The difficulty label uses the outlined half-bold pixel font wherever the labels use
			// the pixel font, and the language's own font everywhere else.
			Assert.Same(fonts[i] == labels.PixelAzureFont ? labels.halfBoldPixelFontOutline : fonts[i], CharacterSelection.Ins.difficultyLabel.font);
			Assert.Equal(Loc(LocKeys.DIFFICULTY_HARD_WORD), CharacterSelection.Ins.difficultyLabel.text);
			// Only Korean swaps in image labels for danger and defence, and only Japanese swaps in
			// its own logo; in every other language the override sprite falls back to the sprite,
			// here null.
			Assert.Equal(i == 7 ? labels.dangerKorSprite : null, UxManager.Ins.dangerLabel.overrideSprite);
			Assert.Equal(i == 7 ? labels.defendKorSprite : null, Defence_M.Ins.defenceLabel.overrideSprite);
			Assert.Equal(i == 6 ? labels.logoJap : null, MainMenuManager.Ins.logoRenderer.overrideSprite);
		}
		// Nine distinct texts show that no two languages share a file; the ninth click wraps
		// around to English.
		Assert.Equal(9, new System.Collections.Generic.HashSet<string>(seen).Count);
		Assert.Equal("How to play", seen[8]);

		// A language file that cannot be read leaves the labels as they are.
		Application.dataPath = saveDir;
		Do("click LangManager.onLangClick", "wait 0.1");
		Assert.Equal("How to play", labels.howToPlay.text);
		NoErrors();
	}

	/// <summary>
	/// Each of the six toggles is clicked once from its launch state, while GooglePlay is left
	/// alone and stays on.
	/// </summary>
	[Fact]
	public void SettingsOpenStoreAndApplyTheTogglesAndClose()
	{
		Launch();
		Do("click SettingsGame.showSettings");
		foreach (string toggle in new[] { "Music", "SFX", "Notifications", "Tuto", "Haptic", "CloudSync" })
		{
			Do("click CustomToggle.onToggleClick " + toggle);
		}
		// Tuto starts off because Launch stores 1 under the tutorial key, and the click turns it
		// on; the stored haptic value of 1 after switching haptics off shows that these keys hold
		// 1 for off.
		Assert.Contains("settings: Music off, SFX off, Notifications off, GooglePlay on, Tuto on, Haptic off, CloudSync off  music muted: True  sounds blocked: True", Show());
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_HAPTIC_ACTIVE));
		Assert.True(DataManager.Ins.isTutoActive());

		Do("click SettingsGame.hideSettings");
		Assert.False(SettingsGame.Ins.settingsMenu.activeSelf);
		// Escape with settings open only closes them, so no quit dialog is left pending.
		Do("click SettingsGame.showSettings", "key escape");
		Assert.False(SettingsGame.Ins.settingsMenu.activeSelf);
		Assert.False(NativeUI.HasPendingDialog);
		NoErrors();
	}

	[Fact]
	public void StoredTogglesApplyAtStartAndAClickFlipsBetweenZeroAndOne()
	{
		// Storing 1 for music and SFX is the off state, which must be applied at launch before any
		// click.
		Launch((DataManager.KEY_MUSIC, 1), (DataManager.KEY_SFX, 1));
		CustomToggle music = SettingsGame.Ins.toggeList.Find(t => t.toggleType == CustomToggle.toggleTypeEnum.Music);
		AudioSource sounds = SoundFX.Ins.GetComponent<AudioSource>();
		Assert.True(MusicManager.Ins.ingameAS.mute);
		Assert.True(SoundFX.Ins.blockSounds);
		Assert.Same(music.offSprt_normal, music.toggleImage.sprite);
		Assert.Equal(0, sounds.oneShotCount);

		Do("click SettingsGame.showSettings", "click CustomToggle.onToggleClick Music");
		Assert.Equal(0, PlayerPrefs.GetInt(DataManager.KEY_MUSIC));
		Assert.False(MusicManager.Ins.ingameAS.mute);
		Assert.Same(music.onSprt_normal, music.toggleImage.sprite);
		// Turning the music on plays no click sound, because sounds are still blocked.
		Assert.Equal(0, sounds.oneShotCount);

		Do("click CustomToggle.onToggleClick SFX");
		Assert.False(SoundFX.Ins.blockSounds);
		// Unblocking SFX plays one click sound; turning SFX off again stores 1 and plays nothing,
		// so the count stays at 1.
		Assert.Equal(1, sounds.oneShotCount);
		Do("click CustomToggle.onToggleClick SFX");
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_SFX));
		Assert.Equal(1, sounds.oneShotCount);
		NoErrors();
	}

	[Fact]
	public void HeroChoiceFadesBetweenHeroesAndALockedOneOffersTheShop()
	{
		Launch();
		CharacterSelection selection = CharacterSelection.Ins;
		// On the starting hero the unlock button opens no unlock menu.
		Do("click CharacterSelection.unlockCharacter");
		Assert.False(UnlockablesManager.Ins.isMenuOpen);

		Do("click CharacterSelection.nextChar", "click CharacterSelection.nextChar");
		// Right after the two clicks the current hero is still Witch; Mage takes over only once
		// the half-second fade has finished.
		Assert.Equal("Witch", LevelManager.Ins.CurrentHero.name);
		Do("wait 0.5");
		Hero mage = LevelManager.Ins.CurrentHero;
		Assert.Equal("Mage", mage.name);
		// The locked Mage sits in its locked animator state, disables play and story, and offers
		// the unlock button, and the stage popup refuses to open.
		Assert.Equal(Animator.StringToHash("Base Layer.Mage_Locked"), mage.mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash);
		Assert.True(selection.unlockBttn.activeSelf);
		Assert.False(selection.playButton.GetComponent<Button>().interactable);
		Assert.False(selection.storyButton.GetComponent<Button>().interactable);
		Assert.Equal("Hard", selection.difficultyLabel.text);
		Do("click LevelProgression.callMenu");
		Assert.False(LevelProgression.Ins.menu.activeSelf);

		Do("click CharacterSelection.prevChar", "wait 0.5");
		Assert.Equal("Witch", LevelManager.Ins.CurrentHero.name);
		Assert.False(selection.unlockBttn.activeSelf);
		Assert.True(selection.playButton.GetComponent<Button>().interactable);
		// Witch shows no difficulty word, while WhiteWitch shows Easy and Mage shows Hard.
		Assert.Equal("", selection.difficultyLabel.text);

		Do("click CharacterSelection.prevChar", "wait 0.5");
		Assert.Equal("WhiteWitch", LevelManager.Ins.CurrentHero.name);
		Assert.Equal("Easy", selection.difficultyLabel.text);
		Do("click CharacterSelection.unlockCharacter", "wait 0.1");
		Assert.True(UnlockablesManager.Ins.isMenuOpen);
		// The unlock menu opened from WhiteWitch carries her own localized title.
		Assert.Equal(Loc(LocKeys.UNLOCK_WW), UnlockablesManager.Ins.titleLabel.text);
		NoErrors();
	}

	[Fact]
	public void PauseFreezesTheRunContinueResumesAndExitGoesToTheMenu()
	{
		Launch();
		PauseManager pause = PauseManager.Ins;
		// Pausing from the menus does nothing; pausing only works in a run.
		Do("click PauseManager.pauseGame");
		Assert.False(pause.isGamePaused);

		StartRun();
		Do("click PauseManager.pauseGame");
		Assert.Contains("screen: pause (time frozen)\nopen: pause, stage popup", Show());
		// The round timer is sampled so the test can check that it holds still while paused and
		// runs down again after continuing.
		float left = LevelManager.Ins.timeToShow;
		Do("wait 2");
		Assert.Equal(left, LevelManager.Ins.timeToShow);
		Do("click PauseManager.continueGame", "wait 0.2");
		Assert.True(Game.isIngame());
		Assert.False(LevelProgression.Ins.menu.activeSelf);
		Assert.True(LevelManager.Ins.timeToShow < left);

		// Escape toggles pause both ways and restores a time scale of 1 on resume.
		Do("key escape");
		Assert.True(pause.isGamePaused);
		Do("key escape");
		Assert.False(pause.isGamePaused);
		Assert.Equal(1f, Time.timeScale);
		Do("key escape");
		Assert.True(pause.isGamePaused);

		// Answering No to the exit prompt leaves the game paused; Yes returns to the menus after a
		// second with time running again, the pause canvas hidden, the logo shown and the in-game
		// items hidden.
		Do("click PauseManager.onExitClick", "answer No");
		Assert.True(pause.isGamePaused);
		Do("click PauseManager.onExitClick", "answer Yes", "wait 1");
		Assert.True(Game.isInMenus());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.pauseCanvas.activeSelf);
		Assert.True(MainMenuManager.Ins.logoTitle.gameObject.activeSelf);
		Assert.False(MainMenuManager.Ins.ingameItems[0].activeSelf);
		NoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheOpeningStoryTurnsItsFourPagesThenTheStagePopup(bool _skipInTheLastFade)
	{
		Launch();
		StoryManager story = StoryManager.Ins;
		// The first page is fully faded in (alpha 1) 1.2 seconds after the first next click.
		Do("click StoryManager.initStoryA", "wait 1", "click StoryManager.onNextClick", "wait 1.2");
		Assert.Equal(Loc(LocKeys.STORY_DIALOG_1_A), story.textUp.text);
		Assert.Equal(1f, story.canvasGroup.alpha);
		foreach (string page in new[] { LocKeys.STORY_DIALOG_2, LocKeys.STORY_DIALOG_3_A, LocKeys.STORY_DIALOG_4_A })
		{
			// One second after each next click the page is still mid-fade, and 2.7 seconds later
			// the new text is in place.
			Do("click StoryManager.onNextClick", "wait 1");
			Assert.True(story.canvasGroup.alpha < 1f);
			Do("wait 2.7");
			Assert.Equal(Loc(page), story.textUp.text);
		}
		// Both endings, waiting out the last fade or skipping during it, must close the story and
		// open the stage popup.
		Do("click StoryManager.onNextClick", _skipInTheLastFade ? "click StoryManager.skipStory" : "wait 2");
		Assert.False(story.storyMenu.activeSelf);
		Assert.True(LevelProgression.Ins.menu.activeSelf);
		// The popup comes once: its play starts the run and no late fade brings it back.
		Do("wait 0.6", "click LevelProgression.onPlayClick");
		Assert.True(WaitUntil(RoundOpen), "the run did not start");
		Assert.False(LevelProgression.Ins.menu.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheEndingStoryTakesTheDefeatsPlaceWhenItsFlagIsSetAndSkipGivesTheResult()
	{
		Launch();
		StartRun();
		// With tap-to-revive off and nobody tracing spells, the monster eventually defeats the
		// hero; the 40-second wait allows for that.
		GeneralData.TAP_TO_REVIVE_ACTIVE = false;
		StoryManager.Ins.showStoryLevel6 = true;
		Assert.True(WaitUntil(() => Continue.Ins.continueMenu.activeSelf, 40f), "the hero was not struck down");
		Do("click Continue.close");
		// With the ending flag set, closing the continue menu shows the fifth story page instead
		// of the result screen.
		Assert.True(WaitUntil(() => StoryManager.Ins.textUp.text == Loc(LocKeys.STORY_DIALOG_5), 5f), "no ending story");
		Assert.False(ResultScreen.Ins.resultMenu.activeSelf);

		Do("click StoryManager.skipStory", "wait 0.5");
		Assert.False(StoryManager.Ins.storyMenu.activeSelf);
		Assert.True(ResultScreen.Ins.resultMenu.activeSelf);
		// Skipping the ending story shows the result screen and clears the flag, so the ending is
		// shown only once.
		Assert.False(StoryManager.Ins.showStoryLevel6);
		NoErrors();
	}

	[Fact]
	public void OldGoldTurnsIntoGemsOnceTheUnlockNoticeGivesGemsAndTheBackKeyAsksToQuit()
	{
		// Starting from 31 gold and 42 gems, the launch shows 52 gems, so here the old gold turned
		// into 10 gems; the gold notice and the unlock notice are open at the same time.
		Launch(("GoldAmount", 31), (DataManager.UNLOCK_NOTIF_COUNT, 1), ("GemsAmount", 42));
		MainMenuManager menu = MainMenuManager.Ins;
		Assert.Equal(52, DataManager.Ins.getGems());
		Assert.True(menu.goldTransformMenu.activeSelf);
		Assert.True(menu.unlockNotif.activeSelf);
		Assert.True(UnlockablesManager.Ins.isMenuOpen);
		Do("click MainMenuManager.onGoldTransNotifClose", "click MainMenuManager.onUnlockNotifAcept", "click MainMenuManager.onUnlockNotifAcept");
		// The two accepts on the unlock notice together bring the gems from 52 to 152.
		Assert.Equal(152, DataManager.Ins.getGems());
		// Escape closes the unlocks menu first instead of asking to quit.
		Do("key escape");
		Assert.False(UnlockablesManager.Ins.isMenuOpen);
		Assert.False(NativeUI.HasPendingDialog);

		// After relaunching, the gems stay at 152 and neither notice comes back, so the conversion
		// happens only once.
		Launch();
		Assert.Equal(152, DataManager.Ins.getGems());
		Assert.False(MainMenuManager.Ins.goldTransformMenu.activeSelf);
		Assert.False(MainMenuManager.Ins.unlockNotif.activeSelf);
		Do("key escape");
		Assert.Equal(Loc(LocKeys.ANDROID_DIALOG_DESC), NativeUI.PendingMessage);
		Do("answer No", "key escape");
		// After the player confirms quitting, Execute returns false and the output logs the quit.
		Assert.False(host.Execute("answer Yes"));
		Assert.Contains("[Application.Quit]", output.ToString());
		NoErrors();
	}

	[Theory]
	[InlineData("Yes", 1, true)]
	[InlineData("No", 0, false)]
	[InlineData("Later", 0, false)]
	public void TheRateDialogComesOnTheFifthEntranceAndItsAnswerBlocksItOrRestartsTheCount(string _answer, int _blocked, bool _opensStore)
	{
		// With 3 stored, the first launch shows no rate dialog and the following launch does.
		Launch((DataManager.RATE_TIMES_TO_SHOW, 3));
		Assert.False(NativeUI.HasPendingDialog);
		Launch();
		Assert.Equal(Loc(LocKeys.RATE_POPUP_TITLE), NativeUI.PendingTitle);
		Assert.Equal(new[] { "Yes", "No", "Later" }, NativeUI.PendingButtons);
		Do("answer " + _answer);
		Assert.Equal(_blocked, PlayerPrefs.GetInt(DataManager.RATE_BLOCK));
		Assert.Equal(_opensStore, output.ToString().Contains("[Application.OpenURL] https://play.google.com"));

		Launch();
		Assert.False(NativeUI.HasPendingDialog);
		// After Yes, the block flag is set and the counter reads 5 on the next launch; after No or
		// Later, the counter reads 1 and counting starts over.
		Assert.Equal(_blocked == 1 ? 5 : 1, PlayerPrefs.GetInt(DataManager.RATE_TIMES_TO_SHOW));
		NoErrors();
	}
}

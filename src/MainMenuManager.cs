/*
 * Runs the main menu screen of a Unity scene and its hand-off into play, chaining DOTween tweens
 * through OnComplete callbacks and Invoke delays. Start records where the logo, buttons, gem
 * display, camera, spell area and mage begin, so that showMainMenu can put them back after a
 * round. The entrance runs fadeEntrance, logoEntrance, logoFlash and then showEntranceElements.
 * Starting play runs playAnim, centerCam, setUpWizard and showIngameItems, or, when the base-jump
 * flag is set, levelJumpFadeIn and then setUpLevelJump. Update switches the gem and round-gold
 * displays every frame, and counters stored in DataManager pace the rate dialog, the unlock notice
 * and a one-time gold-to-gem conversion.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Firebase;
using VoxelBusters.NativePlugins;
using TMPro;
using Firebase.Invites;
using Google.SmartLock;

public class MainMenuManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other classes reach.
	/// </summary>
	public static MainMenuManager Ins = null;

	[Header("Editable elements")]
	public TextMeshProUGUI currGemText;

	[Header("Main Menu elements")]
	public List<Image> mainEntranceElements;
	public Image logoRenderer;
	public Transform logoInitPos;
	public Transform logoInitPosiPhoneX;
	public CanvasGroup topButtons;
	public CanvasGroup playButtons;
	public CanvasGroup goldContainer;
	public CanvasGroup baseJumpBanner;
	[Header("Main Menu elements")]
	public RectTransform logoTitle;
	public RectTransform playBtns;
	public RectTransform tutorialImg;
	public RectTransform settingsImg;
	public RectTransform googlePlayImg;
	public RectTransform goldImage;
	public CanvasGroup chooseButtons;
	public CanvasGroup fadePanel;
	public List<GameObject> mainMenuItems;

	[Header("Ingame elements")]
	public Transform mage;
	public Transform mageFinalPos;
	public Transform gameCam;
	public Transform spellArea;
	public Transform spellAreaFinalPos;
	public List<GameObject> ingameItems;


	[Space(20)]
	public GameObject entranceDust;

	/// <summary>
	/// The running logo tween, kept so that animateLogo and playAnim can kill it before starting
	/// another DOMove on the same transform.
	/// </summary>
	private Tweener logoTween;
	/// <summary>
	/// The top of the logo's idle bob: the rest position raised by 0.2 units in Start.
	/// </summary>
	private Vector3 logoTweenPos;
	private Vector3 logoIniPos;

	/// <summary>
	/// Local positions captured in Start, before any tween moves these elements; showMainMenu
	/// writes them back after playAnim has slid the elements off screen.
	/// </summary>
	private Vector3 playBtnsIniPos;
	private Vector3 tutoIniPos;
	private Vector3 settingsIniPos;
	private Vector3 googlePlayIniPos;
	private Vector3 goldIniPos;

	/// <summary>
	/// World positions captured in Start; showMainMenu restores all three, and retryWizard puts the
	/// hero back at mageInitpos.
	/// </summary>
	private Vector3 camIniPos;
	private Vector3 spellAreaIniPos;
	private Vector3 mageInitpos;

	[Header("Stats elements")]
	public Transform heroVerticalPos;
	public Transform leftArrowPos;
	public Transform rightArrowPos;
	public Transform statsObj;
	public Transform leftArrowObj;
	public Transform rightArrowObj;

	/// <summary>
	/// Set to true when the entrance reveals the buttons; nothing in this class sets it back to
	/// false.
	/// </summary>
	public static bool mainEntranceDone;

	[Header("Gold Sprite")]
	public RectTransform goldSpriteButton;
	public RectTransform goldSpriteButtoniPhoneX;
	public Transform goldCounterSprite;
	public TMPro.TextMeshPro goldCounterSpriteText;

	public GameObject unlockNotif;
	public TMPro.TextMeshProUGUI unlockNotifText;
	public TMPro.TextMeshProUGUI unlockNotifDesc;
	public TMPro.TextMeshProUGUI unlockNotifAmount;

	[Header("Gold Transform")]
	public TMPro.TextMeshProUGUI goldTransformTitle;
	public GameObject goldTransformMenu;

	private Google.SmartLock.ICredential currentCredential;

	/// <summary>
	/// Ins is set here, before any Start runs, so Start methods on other components can already use
	/// it.
	/// </summary>
	void Awake()
	{
        Ins = this;
		Application.targetFrameRate = 60;
		googlePlayImg.gameObject.SetActive(true);
	}

    public void Start ()
    {
		currGemText.SetText(DataManager.Ins.getIntValue(DataManager.Ins.gemKey).ToString());
		logoTweenPos = logoInitPos.position;
		logoIniPos = logoInitPos.position;

		// On iPhone X a separate anchor supplies both the logo's rest position and the base of its
		// bob.
		if(Game.isIphoneX())
		{
			logoTweenPos = logoInitPosiPhoneX.position;
			logoIniPos = logoInitPosiPhoneX.position;
		}

		// With a rest y of 1.0, the bob runs between y 1.0 and y 1.2.
		logoTweenPos.y += 0.2f;

		playBtnsIniPos = playBtns.localPosition;
		tutoIniPos = tutorialImg.localPosition;
		goldIniPos = goldImage.localPosition;

		if(Game.isIphoneX())
		{
			// A world position, so it is written to position here, in showMainMenu and in showGems.
			goldImage.position = iPhoneXSetup.Ins.goldPosiPhoneX.position;
		}
		camIniPos = gameCam.position;
		spellAreaIniPos = spellArea.position;
		mageInitpos = mage.position;

		settingsIniPos = settingsImg.localPosition;
		googlePlayIniPos = googlePlayImg.localPosition;

		// The entrance starts only after every position has been captured, because the later
		// tweens and showMainMenu read those fields.
		fadeEntrance();
		Vector3 tempPos = heroVerticalPos.position;
		tempPos.x = statsObj.position.x;
		tempPos.z = statsObj.position.z;
		// statsObj takes only the height of heroVerticalPos and keeps its own x and z.
		statsObj.position = tempPos;
		leftArrowObj.position = leftArrowPos.position;
		rightArrowObj.position = rightArrowPos.position;

		// The three tutorial-viewed flags go back to 0 on every scene start, and fadeToMainMenu
		// resets them again.
		DataManager.Ins.saveIntValue(DataManager.KEY_GES_TUTO_VIEWED, 0);
		DataManager.Ins.saveIntValue(DataManager.KEY_SS_TUTO_VIEWED, 0);
		DataManager.Ins.saveIntValue(DataManager.KEY_DEFENCE_TUTO_VIEWED, 0);
    }

	void Update()
	{
		// The back key opens the exit dialog only on the menu, with none of these overlays open;
		// in any other case it does nothing here.
		if (Input.GetKeyDown(KeyCode.Escape) && !Game.isIngame() && !IAP_M.Ins.iapMenu.activeInHierarchy&& !SettingsGame.Ins.settingsMenu.activeInHierarchy &&
		!About.Ins.aboutMenu.activeInHierarchy && !UnlockablesManager.Ins.isMenuOpen && !PauseManager.Ins.pauseCanvas.activeInHierarchy)
		{
			showAndroidExitDialog();
		}

		// During play the gem display is hidden, and the world-space gold counter is pinned each
		// frame to its on-screen button, or to the iPhone X button, to show this round's gold.
		if(Game.isIngame())
		{
			goldImage.gameObject.SetActive(false);

			goldCounterSprite.position = goldSpriteButton.position;
			if(Game.isIphoneX())
			{
				goldCounterSprite.position = goldSpriteButtoniPhoneX.position;
			}
			goldCounterSprite.gameObject.SetActive(true);

			goldSpriteButton.gameObject.SetActive(true);
		}
		else
		{
			goldCounterSprite.gameObject.SetActive(false);
			goldSpriteButton.gameObject.SetActive(false);

			// While the gems-to-gold menu is open the method returns early, so neither label is
			// refreshed in that frame.
			if(IAP_M.Ins.gemsToGoldMenu.activeInHierarchy)
			{
				goldImage.gameObject.SetActive(true);
				return;
			}
			else if(Continue.Ins.continueMenu.activeInHierarchy || UpgradesMngr.Ins.upgradesMenu.activeInHierarchy)
			{
				goldImage.gameObject.SetActive(false);
			}
			else
			{
				goldImage.gameObject.SetActive(true);
			}
		}

		// Labels are rewritten every frame, but only while they are visible.
		if(goldImage.gameObject.activeInHierarchy)
		{
			setGemLabel();
		}

		if(goldCounterSprite.gameObject.activeInHierarchy)
		{
			setGoldLabelSprite();
		}
	}

	public void showGems()
	{
		goldImage.gameObject.SetActive(true);
		goldImage.localPosition = goldIniPos;
		if(Game.isIphoneX())
		{
			goldImage.position = iPhoneXSetup.Ins.goldPosiPhoneX.position;
		}
	}

	/// <summary>
	/// Moves the gem display 5 units to the right of its saved position, then hides it.
	/// </summary>
	public void hideGold()
	{
		Vector3 tempPos = goldIniPos;
		tempPos.x += 5;
		goldImage.position = tempPos;
		goldImage.gameObject.SetActive(false);
	}

	public void setGemLabel()
	{
		// While LootManager reports that it is incrementing gold, the label is left alone, so the
		// stored gem count does not overwrite each frame a value set through setGoldLabel.
		if(LootManager.Ins.isIncrementingGold) return;
		currGemText.SetText(DataManager.Ins.getIntValue(DataManager.Ins.gemKey).ToString());
	}

	public void setGoldLabelSprite()
	{
		// Shows the gold earned in the current round from LevelManager, not the saved total.
		goldCounterSpriteText.SetText(LevelManager.Ins.roundGold.ToString());
	}

	public void setGoldLabel(int _gold)
	{
		currGemText.SetText(_gold.ToString());
	}

	/// <summary>
	/// The first step of the entrance: the fade panel goes to alpha 0 over 0.4 s, and then the logo
	/// moves in.
	/// </summary>
	public void fadeEntrance()
	{
		fadePanel.gameObject.SetActive(true);
		fadePanel.DOFade(0,0.4f).OnComplete(logoEntrance);
	}

	public void logoEntrance()
	{
		// The logo travels to its rest position over 0.4 s, and logoFlash follows.
		logoTween = logoTitle.DOMove(logoIniPos, 0.4f, false).SetEase(Ease.Linear).OnComplete(logoFlash);
	}

	public void logoFlash()
	{
		SoundFX.Ins.Play(SoundFX.Ins.logoSound);
		// The flash lasts 0.1 s. showEntranceElements sets _FlashAmount back to 0 when the Invoke
		// fires.
		logoRenderer.material.SetFloat("_FlashAmount",1);
		Invoke("showEntranceElements",0.1f);
	}

	/// <summary>
	/// Fades the four button groups and the banner in over 0.5 s, starts the logo bob and marks the
	/// entrance as done.
	/// </summary>
	public void showEntranceElements()
	{
		logoRenderer.material.SetFloat("_FlashAmount",0);

		topButtons.DOFade(1,0.5f);
		chooseButtons.DOFade(1,0.5f);
		playButtons.DOFade(1,0.5f);
		goldContainer.DOFade(1,0.5f);

		SpellBaseJump.Ins.setBannerType();

		baseJumpBanner.DOFade(1,0.5f);
		animateLogo();
		mainEntranceDone = true;
		GameComplete_M.Ins.setStar();

		VertexConnector.Ins.activateGestireSim();

		// Once a game has started, the popups, rate dialog, unlock notice, gold conversion and
		// login below are skipped.
		if(LevelManager.Ins.gameStarted) return;

		PromoPopup.Ins.InvokeMenu();
		showRateDialog();
		showUnlockNotif();

		turnGoldInGems();

		// The login runs 0.3 s after the other popups have been triggered.
		Invoke("googleLogIn", 0.3f);

		InitAppodeal();

		// currentCredential is never assigned in this class, so a null one is not passed to the save.
		if(currentCredential != null)
		{
			SmartLockCredentials.Instance.Save(currentCredential, (status, credential) => {
	         	Debug.Log($"Got Status: {status}: {credential}");
	     	});
		}
	}

	void ShowAlertDialogWithSingleButton() 
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton("TITLE", "MESSAGE", "BUTTON_TEXT", (_buttonPressed) => 
		{
			Debug.Log("Alert dialog closed");
			Debug.Log("ButtonPressed=" + _buttonPressed);
		});
	}


	public void InitAppodeal()
	{
	}

	/// <summary>
	/// Returns at once if already connected. TurnOffLeaders still runs when the stored flag is 1,
	/// but the login and the hiding of the loading block do not.
	/// </summary>
	public void googleLogIn()
	{
		if(ServicesM.Ins.IsConnected()) return;

		ServicesM.Ins.TurnOffLeaders();

		if(DataManager.Ins.getIntValue(DataManager.KEY_GOOGLE_PLAY) == 1) return;

		ServicesM.Ins.Login();
		LoadingCallback.Ins.hideLoadingBlock();
	}

	/// <summary>
	/// Blocks UI input and shows loading before requesting data.
	/// </summary>
	public void loadGame()
	{
		SoundFX.Ins.PlayGuiSnd();

		UIManager.Ins.blockEventSystem();

		LevelManager.Ins.showLoading();
		DataSC.GetData(true);

		SpellBaseJump.Ins.hideBanner();

		// A time scale of 1 lets scaled-time tweens and Invoke delays run at normal speed.
		Time.timeScale = 1;
	}

	/// <summary>
	/// Hides loading and prepares spell data, then takes the instant base-jump path or the animated
	/// path.
	/// </summary>
	public void playGame()
	{
		GameComplete_M.Ins.hideStar();

		LevelManager.Ins.hideLoading();
		LevelManager.Ins.initSpellData();

		if(SpellBaseJump.Ins.baseJumpActivated)
		{
			levelJumpFadeIn();
		}
		else
		{
			playAnim(0.75f);
		}
	}

	/// <summary>
	/// Kill(false) stops the tween where it is, without snapping to its end. The new tween loops
	/// forever (-1) in a yoyo between the logo's current position and logoTweenPos, taking 0.5 s
	/// each way.
	/// </summary>
	public void animateLogo()
	{
		logoTween.Kill(false);
		logoTween = logoTitle.DOMove(logoTweenPos, 0.5f, false).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
	}


	/// <summary>
	/// Slides the logo up 5 units, the play buttons down 5, the tutorial button left 5, and the
	/// gem, settings and sign-in buttons right 5, while the choose buttons fade out.
	/// </summary>
	public void playAnim(float _time)
	{
		logoTween.Kill(false);
		Vector3 finalPos;

		finalPos = logoTitle.position;
		finalPos.y = finalPos.y+5;
		logoTitle.DOMove(finalPos, _time, false).SetEase(Ease.Linear);

		finalPos = playBtns.position;
		finalPos.y = finalPos.y-5;
		playBtns.DOMove(finalPos, _time, false).SetEase(Ease.Linear);

		finalPos = goldImage.position;
		finalPos.x += 5;
		goldImage.DOMove(finalPos, _time, false).SetEase(Ease.Linear);

		finalPos = tutorialImg.position;
		finalPos.x -= 5;
		tutorialImg.DOMove(finalPos, _time, false).SetEase(Ease.Linear);

		finalPos = settingsImg.position;
		finalPos.x += 5;
		settingsImg.DOMove(finalPos, _time, false).SetEase(Ease.Linear);

		finalPos = googlePlayImg.position;
		finalPos.x += 5;
		googlePlayImg.DOMove(finalPos, _time, false).SetEase(Ease.Linear);

		chooseButtons.DOFade(0,_time);

		// With a duration of 0, as in setUpLevelJump, no camera move is scheduled, because that
		// method moves the camera itself. From playGame (0.75 s) the camera starts at 0.55 s,
		// while the menu is still sliding away.
		if(_time != 0)
		{
			Invoke("centerCam", 0.55f);
		}
	}

	public void centerCam()
	{
		float time = 0.35f;
		// Camera and spell area both move over 0.35 s, but only the camera's completion chains
		// into setUpWizard.
		gameCam.DOMove(new Vector3(0,0,-10), time, false).SetEase(Ease.Linear).OnComplete(setUpWizard);
		spellArea.DOMove(spellAreaFinalPos.position, time, false).SetEase(Ease.Linear);
	}

	/// <summary>
	/// Plays the hero's entrance and moves the hero to mageFinalPos over 0.45 s, then calls
	/// showIngameItems. retryWizard also uses this method.
	/// </summary>
	public void setUpWizard()
	{
		RingMngr.Ins.flash();
		SoundFX.Ins.Play(SoundFX.Ins.backSlashSnd);
		LevelManager.Ins.CurrentHero.playEntrance();
		entranceDust.GetComponent<Animator>().Play("DustStop");
		LevelManager.Ins.CurrentHero.transform.DOMove(mageFinalPos.position, 0.45f, false).OnComplete(showIngameItems);
	}

	/// <summary>
	/// Reaches the same play state as the animated path but with zero durations, behind the panel
	/// that levelJumpFadeIn made opaque. It also fades the level background, leaves out moveToFight
	/// and the UNLOCK_NOTIF_COUNT increment, and clears the base-jump flag so the next play is
	/// animated.
	/// </summary>
	public void setUpLevelJump()
	{
		playAnim(0);
		float time = 0;
		gameCam.DOMove(new Vector3(0,0,-10), time, false).SetEase(Ease.Linear);
		spellArea.DOMove(spellAreaFinalPos.position, time, false).SetEase(Ease.Linear);
		LevelManager.Ins.CurrentHero.transform.DOMove(mageFinalPos.position, 0, false);
		LevelManager.Ins.checkSetForHearts();
		for(int i = 0; i < ingameItems.Count; i++)
		{
			ingameItems[i].SetActive(true);
		}
		LevelManager.Ins.CurrentHero.playAnim("Idle");
		Game.state = (int)GameState.CHOOSING_SPELL;

		LevelManager.Ins.setUpLevel();
		LevelManager.Ins.currentEnemy = EnemyPool.Ins.getEnemy();
		hideMainMenuItems();
		CardsManager.Ins.cCard.flipCard();
		BackgroundMngr.Ins.levelFadeOut();
		CameraShake.Ins.setCamPos();
		SpellBaseJump.Ins.baseJumpActivated = false;
	}

	public void levelJumpFadeIn()
	{
		// The panel becomes opaque over 0.3 s before the instant setup runs, which hides the jump.
		fadePanel.DOFade(1, 0.3f).OnComplete(setUpLevelJump);
	}

	public void fadeToRetry()
	{
		fadePanel.DOFade(1, 0.3f).OnComplete(retryWizard);
	}

	/// <summary>
	/// Runs behind the opaque panel left by fadeToRetry. It resets the level and the hero, returns
	/// the hero to mageInitpos and replays setUpWizard, so the hero walks in again without the menu
	/// being shown.
	/// </summary>
	public void retryWizard()
	{
		Game.state = (int)GameState.CHOOSING_SPELL;
		fadePanel.DOFade(0, 0.2f);
		LevelManager.Ins.reset();

		PauseManager.Ins.continueGame();

		LevelManager.Ins.CurrentHero.reset();
		LevelManager.Ins.CurrentHero.hideGrave();
		LevelManager.Ins.CurrentHero.transform.position = mageInitpos;
		LevelManager.Ins.CurrentHero.setDeadStatus(false);
		BackgroundMngr.Ins.hideAllElements();
		BackgroundMngr.Ins.activateBackground();
		setUpWizard();
	}

	public void showIngameItems()
	{
		// The last step of the animated path: it sets the spell-choosing state, shows the hearts
		// and in-game items, brings the first enemy in to fight and hides the menu.
		Game.state = (int)GameState.CHOOSING_SPELL;
		LevelManager.Ins.checkSetForHearts();
		for(int i = 0; i < ingameItems.Count; i++)
		{
			ingameItems[i].SetActive(true);
		}
		LevelManager.Ins.CurrentHero.playAnim("Idle");
		entranceDust.GetComponent<Animator>().Play("DustStop");
		LevelManager.Ins.setUpLevel();
		CameraShake.Ins.setCamPos();
		LevelManager.Ins.currentEnemy = EnemyPool.Ins.getEnemy();
		LevelManager.Ins.currentEnemy.moveToFight();
		hideMainMenuItems();
		CardsManager.Ins.cCard.flipCard();

		// Counts the rounds started through this path. showUnlockNotif does nothing until this
		// count reaches 1.
		int counter = DataManager.Ins.getIntValue(DataManager.UNLOCK_NOTIF_COUNT);
		counter++;
		DataManager.Ins.saveIntValue(DataManager.UNLOCK_NOTIF_COUNT, counter);
	}

	public void hideIngameItems()
	{
		for(int i = 0; i < ingameItems.Count; i++)
		{
			ingameItems[i].SetActive(false);
		}
	}

	/// <summary>
	/// The logo and gem display are hidden as well, since they are not in mainMenuItems.
	/// </summary>
	public void hideMainMenuItems()
	{
		for(int i = 0; i < mainMenuItems.Count; i++)
		{
			mainMenuItems[i].SetActive(false);
		}

		logoTitle.gameObject.SetActive(false);
		goldImage.gameObject.SetActive(false);
	}

	public void fadeToMainMenu()
	{
		DataManager.Ins.saveIntValue(DataManager.KEY_GES_TUTO_VIEWED, 0);
		DataManager.Ins.saveIntValue(DataManager.KEY_SS_TUTO_VIEWED, 0);
		DataManager.Ins.saveIntValue(DataManager.KEY_DEFENCE_TUTO_VIEWED, 0);
		GameComplete_M.gameCompletedRetry = false;
		fadePanel.gameObject.SetActive(true);
		// Alpha is set to 0 first, so the fade to opaque always starts from clear, whatever state
		// the panel was in.
		fadePanel.alpha = 0;
		// Any running tutorial is switched off and its tweens are killed before leaving the round.
		if(TutorialManager.Ins.GestureTutoState || TutorialManager.Ins.SsTutoState)
		{
			TutorialManager.Ins.GestureTutoState = false;
			TutorialManager.Ins.SsTutoState = false;
			TutorialManager.Ins.killTweens();
		}
		SoundFX.Ins.PlayGuiSnd();
		Game.state = (int)GameState.MAIN_MENU;
		PauseManager.Ins.continueGame();
		fadePanel.DOFade(1, 0.3f).OnComplete(showMainMenu);
	}

	/// <summary>
	/// Runs behind the opaque panel and restores every saved position, then fades the panel out
	/// over 0.2 s.
	/// </summary>
	public void showMainMenu()
	{
		Game.state = (int)GameState.MAIN_MENU;
		// Clearing this flag lets setGemLabel update the label again.
		LootManager.Ins.isIncrementingGold = false;
		for(int i = 0; i < mainMenuItems.Count; i++)
		{
			mainMenuItems[i].SetActive(true);
		}

		currGemText.SetText(DataManager.Ins.getIntValue(DataManager.Ins.gemKey).ToString());
		fadePanel.DOFade(0, 0.2f);
		LevelManager.Ins.reset();
		LevelManager.Ins.CurrentHero.reset();
		LevelManager.Ins.CurrentHero.hideGrave();
		LevelManager.Ins.hideHearts();
		LevelManager.Ins.checkSetForParticles();
		logoTitle.gameObject.SetActive(true);
		goldImage.gameObject.SetActive(true);
		logoTitle.position = logoInitPos.position;
		if(Game.isIphoneX())
		{
			logoTitle.position = logoInitPosiPhoneX.position;
		}
		playBtns.localPosition = playBtnsIniPos;
		tutorialImg.localPosition = tutoIniPos;
		settingsImg.localPosition = settingsIniPos;
		googlePlayImg.localPosition = googlePlayIniPos;
		goldImage.localPosition = goldIniPos;
		// The local position is written first, then replaced by the world position of the iPhone X
		// anchor.
		if(Game.isIphoneX())
		{
			goldImage.position = iPhoneXSetup.Ins.goldPosiPhoneX.position;
		}
		gameCam.position = camIniPos;
		spellArea.position = spellAreaIniPos;
		mage.position = mageInitpos;
		chooseButtons.alpha = 1;
		// The bob restarts from the rest position set just above.
		animateLogo();
		hideIngameItems();
		BaseManager.Ins.deactivateButtons();
		setGemLabel();
		SpellBaseJump.Ins.setBannerType();
		Game.c_Level = 1;
		BackgroundMngr.Ins.hideAllElements();
		BackgroundMngr.Ins.activateBackground();
		GameComplete_M.Ins.setStar();
		showUnlockNotif();

		// The flag is cleared before the ad is shown, so each request produces at most one
		// interstitial.
		if(UnityAds_M.Ins.goingToMainMenuActivated)
		{
			UnityAds_M.Ins.goingToMainMenuActivated = false;
			UnityAds_M.Ins.increaseInterstitialCounter();
			UnityAds_M.Ins.showInterstitial();
		}

		GameComplete_M.gameCompletedRetry = false;
		GooglePlay.Ins.checkGooglePlayState();
		iPhoneXSetup.Ins.SetUpiPhoneXElements();
	}

	/// <summary>
	/// The dialog has an empty title and localized yes and no buttons, and its result goes to
	/// MultipleButtonsAlertClosed.
	/// </summary>
	public void showAndroidExitDialog()
	{
		// Create custom popup
		string title = string.Empty;
		string message = LocalizationManager.Ins.GetLocalizedValue(LocKeys.ANDROID_DIALOG_DESC);
		string[] buttons = new string[]{ LocalizationManager.Ins.GetLocalizedValue(LocKeys.YES), LocalizationManager.Ins.GetLocalizedValue(LocKeys.NO) };
		NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttons, MultipleButtonsAlertClosed);
	}

	void MultipleButtonsAlertClosed(string _buttonPressed)
	{
		Debug.Log("Alert dialog closed");
		Debug.Log("ButtonPressed=" + _buttonPressed);

		// The pressed button is identified by its label, so this test relies on the same localized
		// text as the button built in showAndroidExitDialog.
		if(_buttonPressed == LocalizationManager.Ins.GetLocalizedValue(LocKeys.YES))
		{
			// Quit the App:
			Application.Quit();
		}
	}

	/// <summary>
	/// Returns if the prompt is blocked. Otherwise each call adds one to the stored count, and the
	/// dialog appears once the count reaches 5.
	/// </summary>
	public void showRateDialog()
	{
		if(DataManager.Ins.getIntValue(DataManager.RATE_BLOCK) == 1) return;

		int showCount = DataManager.Ins.getIntValue(DataManager.RATE_TIMES_TO_SHOW);
		showCount++;
		DataManager.Ins.saveIntValue(DataManager.RATE_TIMES_TO_SHOW, showCount);

		// Show rate dialog:
		if(showCount >= 5)
		{
			// Create custom popup
			string title = LocalizationManager.Ins.GetLocalizedValue(LocKeys.RATE_POPUP_TITLE);
			string message = string.Empty;
			string[] buttons = new string[]{ LocalizationManager.Ins.GetLocalizedValue(LocKeys.YES), LocalizationManager.Ins.GetLocalizedValue(LocKeys.NO), LocalizationManager.Ins.GetLocalizedValue(LocKeys.LATER) };
			NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttons, OnRatePopUpClose);
		}
	}

	public void openAppStoreLink()
	{
		Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=APP_STORE_ID&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8");
	}
	
	/// <summary>
	/// Yes opens the store page and sets RATE_BLOCK, which stops showRateDialog for good.
	/// </summary>
	public void OnRatePopUpClose(string _button)
	{
		if(_button == LocalizationManager.Ins.GetLocalizedValue(LocKeys.YES))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.BribeRio.SwipeCasters");
			DataManager.Ins.saveIntValue(DataManager.RATE_BLOCK, 1);
		}
		else if(_button == LocalizationManager.Ins.GetLocalizedValue(LocKeys.NO))
		{
			DataManager.Ins.saveIntValue(DataManager.RATE_TIMES_TO_SHOW, 0);
		}
		else if(_button == LocalizationManager.Ins.GetLocalizedValue(LocKeys.LATER))
		{
			// Later defers the prompt: the count starts over, as with no.
			DataManager.Ins.saveIntValue(DataManager.RATE_TIMES_TO_SHOW, 0);
		}

	}

	/// <summary>
	/// The checks run in order: blocked, then no rounds counted yet, then 100 or more gems.
	/// Example: with 120 gems the notice is blocked permanently without ever being shown; with 40
	/// gems and a count of 1 it appears each time this method runs, until it is accepted.
	/// </summary>
	public void showUnlockNotif()
	{
		if(DataManager.Ins.getIntValue(DataManager.UNLOCK_NOTIF_BLOCK) == 1)
		{
			return;
		}

		int counter = DataManager.Ins.getIntValue(DataManager.UNLOCK_NOTIF_COUNT);
		if(counter < 1)
		{
			return;
		}

		if(DataManager.Ins.getGems() >= 100)
		{
			DataManager.Ins.saveIntValue(DataManager.UNLOCK_NOTIF_BLOCK, 1);
			return;
		}

		// Show Unlock Gem notif:
		UnlockablesManager.Ins.callMenu();
		unlockNotifText.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.UNLOCK_NOTIF_TITLE);
		unlockNotifDesc.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.UNLOCK_NOTIF_DESC);
		unlockNotifAmount.text = GeneralData.UNLOCK_NOTIF_GEMS.ToString();
		unlockNotif.SetActive(true);
	}

	/// <summary>
	/// Closing only hides the notice and leaves it unblocked, so it can appear again.
	/// </summary>
	public void onUnlockNotifClose()
	{
		SoundFX.Ins.PlayGuiSnd();
		unlockNotif.SetActive(false);
	}

	/// <summary>
	/// Passes GeneralData.UNLOCK_NOTIF_GEMS to saveGems, blocks the notice for good and calls
	/// SaveData.
	/// </summary>
	public void onUnlockNotifAcept()
	{
		DataManager.Ins.saveGems(GeneralData.UNLOCK_NOTIF_GEMS);
		DataManager.Ins.saveIntValue(DataManager.UNLOCK_NOTIF_BLOCK, 1);
		GooglePlay.Ins.SaveData();
		SoundFX.Ins.Play(SoundFX.Ins.goldCoin);
		unlockNotif.SetActive(false);
	}

	/// <summary>
	/// A one-time conversion. With no gold, the conversion is marked as done without showing
	/// anything; once it is marked, later calls return here.
	/// </summary>
	public void turnGoldInGems()
	{
		if(DataManager.Ins.getIntValue(DataManager.Ins.goldKey) <= 0)
		{
			DataManager.Ins.saveIntValue(DataManager.GOLD_TRANSFORMED, 1);
			return;
		}

		if(DataManager.Ins.getIntValue(DataManager.GOLD_TRANSFORMED) != 0)
		{
			return;
		}

		goldTransformTitle.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.GOLD_TRANSFORM_TITLE));
		goldTransformMenu.SetActive(true);

		// The conversion is marked as done before the gems are granted, and gold is stored as -1
		// afterwards, so any later call takes the first branch.
		DataManager.Ins.saveIntValue(DataManager.GOLD_TRANSFORMED, 1);
		int goldAmount = DataManager.Ins.getIntValue(DataManager.Ins.goldKey);
		// A third of the gold, rounded: 10 gold gives 3 gems and 2 gold gives 1.
		int gemAmount = (int)Mathf.Round(goldAmount / 3f);
		DataManager.Ins.saveGems(gemAmount);
		DataManager.Ins.saveIntValue(DataManager.Ins.goldKey, -1);
	}

	public void onGoldTransNotifClose()
	{
		goldTransformMenu.SetActive(false);
	}


}

/*
 * Builds the game's two scenes in code. Register hands SceneManager a builder for each. BuildGame
 * creates the managers, wires by hand the lists, counts and shared references the scripts index or
 * compare, then runs FillScene so that every public reference still empty gets a blank object,
 * asset or collection. After filling, BindButtons creates the Buttons table that GameHost.Click
 * looks up. The hidden banners, font lists and back keys are set up last, because several of the
 * objects they use only exist once the filler has run. Only Buttons is shared outside this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code with blank art: index 0 "Loading" and "Game". What the
/// scripts index or compare is built here by hand; a small reflective filler then gives every other
/// serialized reference a blank object of its type.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The scene's buttons by what they call, "Type.method" (or "Type.method name" for one of several
	/// objects): a click reaches the game through a button that is on and interactable.
	/// </summary>
	public static Dictionary<string, List<Button>> Buttons = new Dictionary<string, List<Button>>();

	/// <summary>
	/// Centre of every base's point circle on the ring.
	/// </summary>
	static readonly Vector3 ringCentre = new Vector3(0, -1, 0);

	public static void Register()
	{
		// Registered first so that "Loading" is scene index 0.
		SceneManager.Register("Loading", () => new GameObject("Loading").AddComponent<Loading>());
		SceneManager.Register(Game.S_GAME, BuildGame);
	}

	//-------------------------------------------------------
	//  Game scene
	//-------------------------------------------------------

	static void BuildGame()
	{
		// A reloaded scene's LocalizationManager destroys itself: the first one lives on.
		Obj("LocalizationManager").AddComponent<LocalizationManager>();

		// Every manager is a child of this one object, each on its own child named after its type
		// (see Add).
		Transform managers = Obj("Managers").transform;
		GameObject flash = Obj("FlashArea", managers);
		flash.AddComponent<SpriteRenderer>();
		flash.AddComponent<FlashArea>();

		Add<GeneralData>(managers); Add<DataSC>(managers); Add<DataManager>(managers); Add<LootManager>(managers);
		Add<TestConfig>(managers); Add<AchievementManager>(managers); Add<Analytics_M>(managers); Add<SoundFX>(managers);
		Add<MusicManager>(managers);
		LangManager lang = Add<LangManager>(managers);
		// Nine flags, named Flag1 to Flag9 and FlagPressed1 to FlagPressed9.
		lang.flagNormalList = Sprites("Flag", 9);
		lang.flagPressedList = Sprites("FlagPressed", 9);
		Add<LocalizationLabels>(managers);
		UIManager ui = Add<UIManager>(managers);
		// GameHost checks this object's activeInHierarchy to decide whether input is allowed.
		ui.eventSystem = Obj("EventSystem", managers);
		Add<HeroSetLoader>(managers); Add<SetManager>(managers);

		LevelManager level = Add<LevelManager>(managers);
		// Heroes 1 to 4, by their Game.getHeroId ids; the first is the current hero at start.
		List<GameObject> heroes = Many(4, i => BuildHero(i + 1));
		level.CurrentHero = heroes[0].GetComponent<Hero>();
		// Four hearts, all starting inactive.
		level.heartList = Many(4, i => Obj("Heart" + (i + 1), level.transform, false));
		Add<SSManager>(managers); Add<GemsManager>(managers); Add<BestScore>(managers); Add<TutorialManager>(managers);
		Defence_M defence = Add<Defence_M>(managers);
		defence.numLabelList = Many(8, i => Obj("Num" + (i + 1), defence.transform).AddComponent<TextMeshPro>());
		Add<UxManager>(managers);
		Add<RingMngr>(managers).gameObject.AddComponent<SpriteRenderer>();

		Camera camera = Obj("Main Camera", null, true, new Vector3(0, 6, -10)).AddComponent<Camera>();
		Add<CameraShake>(managers).camTransform = camera.transform;

		BuildRing(managers);
		BuildCards(managers);
		BuildEnemies(managers, level);
		BuildBackgrounds(managers);

		LevelProgression progression = Add<LevelProgression>(managers);
		progression.mageImgList = Sprites("StageHero", 4);
		progression.backgndImgList = Sprites("StageLand", 5);
		progression.bossImgList = Sprites("StageBoss", 5);
		progression.enImgList = Many(5, i => Obj("Enemy" + (i + 1), progression.transform).AddComponent<Image>());
		progression.enImgList_mark = Many(5, i => Obj("Mark" + (i + 1), progression.transform).AddComponent<Image>());
		progression.enImgList_L1 = Sprites("Land1Enemy", 3);
		progression.enImgList_L2 = Sprites("Land2Enemy", 3);
		progression.enImgList_L3 = Sprites("Land3Enemy", 3);
		progression.enImgList_L4 = Sprites("Land4Enemy", 3);
		progression.enImgList_L5 = Sprites("Land5Enemy", 3);
		UpgradesMngr upgrades = Add<UpgradesMngr>(managers);
		// The loot upgrade is the one selected when the menu opens.
		upgrades.mUpgradeSelected = BuildUpgrade(upgrades, "Loot", UpgradesMngr.K_COINS_RATE, LocKeys.UPGRADE_PASIVE_LOOT);
		BuildUpgrade(upgrades, "GestureTime", UpgradesMngr.K_GESTURE_TIME, LocKeys.UPGRADE_PASIVE_GESTURE_TIME);
		BuildUpgrade(upgrades, "SsTime", UpgradesMngr.K_SS_TIME, LocKeys.UPGRADE_PASIVE_SS_TIME);

		Add<Continue>(managers);
		ResultScreen result = Add<ResultScreen>(managers);
		// The chest sits on the result screen and leaves with it.
		result.resultMenu = Obj("ResultMenu", result.transform, false);
		// The chest object starts inactive.
		GameObject chest = Obj("Chest", result.resultMenu.transform, false);
		chest.AddComponent<SpriteRenderer>();
		Animator chestAnim = chest.AddComponent<Animator>();
		// Each clip gets a length, a loop flag and timed events named after the methods the chest
		// scripts receive.
		chestAnim.AddClip("ChestEntrance", 0.5f, false, (0.5f, "showShine"));
		chestAnim.AddClip("Open", 0.5f, false, (0.5f, "openComplete"));
		chestAnim.AddClip("Exit", 0.3f, false);
		chest.AddComponent<ChestButton>();
		result.chestObj = chest;
		// The same chest object is shared by the result screen and WatchAdForCoins.
		Add<WatchAdForCoins>(managers).chestObj = chest;

		Add<GameComplete_M>(managers).heroSprites = Sprites("CompleteHero", 4);
		Add<PauseManager>(managers); Add<StoryManager>(managers); Add<About>(managers);
		// The toggles start before SettingsGame reads them.
		Transform toggles = Obj("Toggles", managers).transform;
		CustomToggle googleToggle = null;
		// One toggle per enum value, with the object named after the value. ToList runs the lambda
		// here, so googleToggle is set before it is used further down.
		List<CustomToggle> toggleList = Enum.GetValues(typeof(CustomToggle.toggleTypeEnum)).Cast<CustomToggle.toggleTypeEnum>().Select(t =>
		{
			CustomToggle toggle = Blank<CustomToggle>(t.ToString(), toggles);
			toggle.toggleType = t;
			if (t == CustomToggle.toggleTypeEnum.GooglePlay)
			{
				googleToggle = toggle;
			}
			return toggle;
		}).ToList();
		SettingsGame settings = Add<SettingsGame>(managers);
		settings.toggeList = toggleList;
		settings.loadingCloudBttn = Blank<CustomButton>("LoadingCloudBttn", settings.transform).gameObject;

		IAP_M iap = Add<IAP_M>(managers);
		// One bag per IAP constant, with its coinsAmount set to that constant.
		iap.iapButtons = new[] { GeneralData.IAP_SMALL_BAG, GeneralData.IAP_MEDIUM_BAG, GeneralData.IAP_BIG_BAG, GeneralData.IAP_BUNCH_BAG }.Select(n =>
		{
			IAP_Bttn bag = Blank<IAP_Bttn>("Bag" + n, iap.transform);
			bag.coinsAmount = n;
			return bag;
		}).ToList();
		Add<PromoPopup>(managers);
		BuildShop(managers);
		Add<BuyButton>(managers); Add<GoldSetNotif>(managers); Add<RestorePurchases>(managers); Add<SpellBaseJump>(managers);
		Add<iPhoneXSetup>(managers); Add<DataScreen>(managers); Add<UnityAds_M>(managers); Add<Firebase_M>(managers);
		Add<GameLogin>(managers);

		// The sign-in toggle and the leaderboard buttons are shared by ServicesM and GooglePlay.
		ServicesM services = Add<ServicesM>(managers);
		GooglePlay googlePlay = Add<GooglePlay>(managers);
		services.googlePlayBtn = googlePlay.googlePlayBtn = googleToggle;
		services.leadersBtn = googlePlay.leadersBtn = Blank<CustomButton>("LeadersBtn", services.transform);
		services.leadersBtnRes = googlePlay.leadersBtnRes = result.leaderBttn = Blank<CustomButton>("LeadersBtnRes", services.transform);
		Add<LoadingCallback>(managers);

		MainMenuManager menu = Add<MainMenuManager>(managers);
		menu.gameCam = camera.transform;
		menu.mage = heroes[0].transform;
		menu.mageFinalPos = Obj("MageFinalPos", menu.transform, true, new Vector3(-2.5f, -4, 0)).transform;
		menu.mainMenuItems = new List<GameObject> { Obj("MenuButtons", menu.transform) };
		// The in-game items start inactive; the main menu buttons start active.
		menu.ingameItems = new List<GameObject> { Obj("PauseButton", menu.transform, false), Obj("ScoreLabel", menu.transform, false) };

		CharacterSelection selection = Add<CharacterSelection>(managers);
		selection.charList = heroes;
		selection.backgroundList = Many(4, i => Obj("HeroBackground" + (i + 1), selection.transform));
		selection.statsList = Sprites("Stats", 4);

		// Filling after the manual wiring means only fields still empty get blanks; BindButtons
		// follows, since many menus it uses are created by the filler.
		FillScene();
		BindButtons();

		// The banners start hidden, as UxManager leaves them after a level.
		UxManager ux = UnityEngine.Object.FindObjectOfType<UxManager>();
		foreach (Transform label in new[] { ux.ssLabel, ux.bestScoreLabel.transform, ux.newBaseLabel, ux.newBaseSpellArea, ux.dangerLabel.transform })
		{
			label.gameObject.SetActive(false);
		}

		// The language swaps the fonts of the labels, the difficulty label, the logo and the danger
		// and defence images shown in a run.
		LocalizationLabels labels = UnityEngine.Object.FindObjectOfType<LocalizationLabels>();
		// Two font groups of labels, the fields the language switch reads.
		labels.labelListA = new List<TextMeshProUGUI> { labels.howToPlay, labels.story, labels.moreGames, labels.translationsTitle, labels.score, labels.best, labels.share, labels.receive };
		labels.labelListB = new List<TextMeshProUGUI> { labels.continueTitle, labels.watchAdToCoins, labels.restoreP, labels.goldSetNotif, labels.loading };
		labels.diffLabel = selection.difficultyLabel;
		labels.logoImg = menu.logoRenderer;
		labels.dangerImg = ux.dangerLabel;
		labels.defendImg = defence.defenceLabel;

		// The back key closes the menu it sits on, after MainMenuManager has seen the menu open.
		AddBackKey(UnityEngine.Object.FindObjectOfType<PauseManager>().pauseCanvas, BackKey.menusEnum.Pause);
		// Each back key is placed inside its own menu, so it goes away when that menu closes.
		AddBackKey(settings.settingsMenu, BackKey.menusEnum.SettingsMenu);
		AddBackKey(UnityEngine.Object.FindObjectOfType<About>().aboutMenu, BackKey.menusEnum.AboutMenu);
		AddBackKey(UnityEngine.Object.FindObjectOfType<UnlockablesManager>().unlockablesMenu, BackKey.menusEnum.Unlockables);
		AddBackKey(UnityEngine.Object.FindObjectOfType<Continue>().continueMenu, BackKey.menusEnum.Continue);
		AddBackKey(UnityEngine.Object.FindObjectOfType<WatchAdForCoins>().chestMenu, BackKey.menusEnum.WatchAd);
		AddBackKey(iap.iapMenu, BackKey.menusEnum.IapPopup);
	}

	static void AddBackKey(GameObject _menu, BackKey.menusEnum _menus)
	{
		// The BackKey sits on a new child of the menu and is told which menu it belongs to.
		Obj("BackKey", _menu.transform).AddComponent<BackKey>().menus = _menus;
	}

	static void BuildRing(Transform _parent)
	{
		BaseManager baseManager = Add<BaseManager>(_parent);
		baseManager.colorAlphaFull = new Color(1, 1, 1, 1);
		baseManager.colorAlphaMedium = new Color(1, 1, 1, 0.5f);
		// Five bases with 4 to 8 points: b = 0 gives "Base4" with four points and b = 4 gives
		// "Base8" with eight.
		baseManager.vertexPosList = Many(5, b =>
		{
			VertexPositions positions = Obj("Base" + (b + 4), baseManager.transform).AddComponent<VertexPositions>();
			// The points lie on a circle of radius 2 around ringCentre, placed by OnCircle.
			positions.vertexPosList = Many(b + 4, i => Obj("Point" + (i + 1), positions.transform, true, OnCircle(ringCentre, 2f, i, b + 4)).transform);
			return positions;
		});

		Canvas canvas = Obj("Canvas", baseManager.transform).AddComponent<Canvas>();
		// Eight vertex buttons, all inactive at first. mVertexPos runs from 1 to 8, matching the
		// numbers in a draw command, which indexes this list at n - 1.
		baseManager.vertexButtonList = Many(8, i =>
		{
			GameObject button = Obj("Vertex" + (i + 1), baseManager.transform, false);
			button.AddComponent<Image>();
			Vertex vertex = button.AddComponent<Vertex>();
			vertex.mVertexPos = i + 1;
			vertex.canvas = canvas;
			// A touch counts within 0.45 of the point.
			vertex.rightBorderPos = Obj("RightBorder", button.transform, true, new Vector3(0.45f, 0, 0)).transform as RectTransform;
			return button;
		});
		baseManager.flameList = Many(8, i => Obj("Flame" + (i + 1), baseManager.transform).transform);
		baseManager.spellDotsList = Many(8, i =>
		{
			GameObject dot = Obj("SpellDot" + (i + 1), baseManager.transform, false);
			dot.AddComponent<SpriteRenderer>();
			dot.AddComponent<Animator>();
			return dot.transform;
		});
		// Five ring sprites, Ring1 to Ring5.
		baseManager.ringImageList = Sprites("Ring", 5);

		Add<VertexConnector>(_parent).lineR = Obj("TraceLine", _parent).AddComponent<LineRenderer>();
	}

	static void BuildCards(Transform _parent)
	{
		CardsManager cards = Add<CardsManager>(_parent);
		cards.cardsContainer = Obj("Cards", cards.transform, true, new Vector3(0, 3, 0));
		List<Card> list = Many(5, b =>
		{
			// One card per base size from 4 to 8; only CardBase4 starts active.
			GameObject go = Obj("CardBase" + (b + 4), cards.cardsContainer.transform, b == 0);
			go.AddComponent<SpriteRenderer>();
			Card card = go.AddComponent<Card>();
			card.mAnim = go.AddComponent<Animator>();
			card.mAnim.AddClip("Flip", 0.5f, false, (0.5f, "flipEnd"));
			// The flip animation starts disabled.
			card.mAnim.enabled = false;
			card.lineR = Obj("Line", go.transform).AddComponent<LineRenderer>();
			// Card points use the same layout as the ring, shrunk to radius 0.5 around the card.
			card.vertexPosList = Many(b + 4, i => Obj("Point" + (i + 1), go.transform, true, OnCircle(Vector3.zero, 0.5f, i, b + 4)).transform);
			return card;
		});
		cards.cardList = list.Select(c => c.gameObject).ToList();
		cards.cardBase4 = list[0]; cards.cardBase5 = list[1]; cards.cardBase6 = list[2]; cards.cardBase7 = list[3]; cards.cardBase8 = list[4];
		// Both the current card and the previous card start as the four-point card.
		cards.cCard = cards.cCard_old = list[0];
	}

	static GameObject BuildHero(int _hero)
	{
		string id = Game.getHeroId(_hero);
		// Every hero is created at (-2.5, 3, 0) and starts active.
		GameObject go = Obj(id, null, true, new Vector3(-2.5f, 3, 0));
		go.AddComponent<SpriteRenderer>();
		Animator anim = go.AddComponent<Animator>();
		anim.AddClip("Idle", 1f, true);
		anim.AddClip("Entrance", 0.45f, false);
		anim.AddClip("Attack", 0.5f, false, (0.2f, "playAttkSnd"));
		anim.AddClip("Hit", 0.5f, false, (0.1f, "playHitSnd"), (0.5f, "showGrave"));
		anim.AddClip("Hit_2", 0.5f, false, (0.3f, "initTapToRevive"));
		anim.AddClip("SS", 0.5f, true);
		// Each hero gets its own locked-idle clip, named after its id.
		anim.AddClip(id + "_Locked", 1f, true);
		anim.AddClip("Dead", 0.5f, false, (0.5f, "callResult"));
		anim.defaultState = "Idle";

		Hero hero = go.AddComponent<Hero>();
		SetAdmin setAdmin = go.AddComponent<SetAdmin>();
		StaffsMngr staffs = go.AddComponent<StaffsMngr>();
		go.AddComponent<HeroElements>().ringImageList = Sprites(id + "Ring", 5);

		// The parts are always in the order hat, robe, shirt, staff, so index 3 below is the
		// staff.
		setAdmin.setListAnim = new[] { Game.KEY_HAT, Game.KEY_ROBE, Game.KEY_SHIRT, Game.KEY_STAFF }.Select(part =>
		{
			GameObject partGo = Obj(part, go.transform);
			// Each part's sprite is named after the part with "Frame" appended.
			partGo.AddComponent<SpriteRenderer>().sprite = new Sprite(part + "Frame");
			Animator partAnim = partGo.AddComponent<Animator>();
			partGo.AddComponent<SetPart>();
			return partAnim;
		}).ToList();
		staffs.staffPart = setAdmin.setListAnim[3].GetComponent<SetPart>();
		staffs.cChar_LuckStaff = id + "_LuckStaff";
		staffs.cChar_ssStaff = id + "_SSStaff";
		staffs.cChar_powerStaff = id + "_PowerStaff";

		// The grave stands in the hero's place: showGrave hides the hero, so it is not the hero's child.
		GameObject grave = Obj(id + "Grave", null, false, go.transform.position);
		grave.AddComponent<SpriteRenderer>();
		grave.AddComponent<Animator>().AddClip("Grave", 1f, false, (1f, "callResult"));
		grave.AddComponent<Grave>();
		hero.grave = grave;
		return go;
	}

	static Character BuildCharacter(string _name, int _dataId, Transform _parent, Vector3 _fightPos)
	{
		// Enemies start inactive, six units to the right of where they fight.
		GameObject go = Obj(_name, _parent, false, _fightPos + new Vector3(6, 0, 0));
		go.AddComponent<SpriteRenderer>();
		Animator anim = go.AddComponent<Animator>();
		anim.AddClip("Idle", 1f, true);
		anim.AddClip("Run", 0.5f, true);
		anim.AddClip("Attack", 0.6f, false, (0.3f, "playAttkSnd"));
		anim.AddClip("Hit", 0.4f, false, (0.1f, "playHitSnd"));
		anim.AddClip("Dead", 0.8f, false, (0.8f, "revive"));
		anim.defaultState = "Idle";

		Character character = go.AddComponent<Character>();
		character.dataId = _dataId;
		character.attkPower = 1;
		// Each character gets its own FightPos object, a sibling under the same parent.
		character.figthPos = Obj("FightPos", _parent, true, _fightPos).transform;
		return character;
	}

	/// <summary>
	/// Three monsters a base, numbered by dataId to rows 1 to 15 of the Enemies sheet; the bosses
	/// take rows 15 to 19 as BossManager reads them.
	/// </summary>
	static void BuildEnemies(Transform _parent, LevelManager _level)
	{
		Vector3 fightPos = new Vector3(2.5f, -4, 0);
		EnemyPool pool = Add<EnemyPool>(_parent);
		string[][] names =
		{
			new[] { "Orc", "Goblin", "Slime" }, new[] { "Scorpion", "Snake", "Bandit" }, new[] { "Skeleton", "Ghost", "Bat" },
			new[] { "Imp", "Salamander", "Golem" }, new[] { "Demon", "Wyvern", "Lich" },
		};
		// dataId is b * 3 + i + 1: the first base gives 1, 2 and 3, and the fifth base gives 13,
		// 14 and 15.
		List<List<Character>> pools = Many(5, b => Many(3, i => BuildCharacter(names[b][i], b * 3 + i + 1, pool.transform, fightPos)));
		pool.enPool_Base4 = pools[0]; pool.enPool_Base5 = pools[1]; pool.enPool_Base6 = pools[2]; pool.enPool_Base7 = pools[3]; pool.enPool_Base8 = pools[4];
		// enList is a separate list that starts with the first base's monsters, so changes to it
		// leave enPool_Base4 as it is.
		pool.enList = new List<Character>(pools[0]);
		pool.orc = pools[0][0];
		pool.mino = pools[0][1];
		_level.currentEnemy = pools[0][0];

		BossManager bosses = Add<BossManager>(_parent);
		// The bosses get dataIds 15 to 19, from Wolf (15) to Lava (19).
		List<Character> list = Many(5, i => BuildCharacter(new[] { "Wolf", "Mummy", "Death", "Dragon", "Lava" }[i], 15 + i, bosses.transform, fightPos));
		bosses.bossWolf = list[0]; bosses.bossMummy = list[1]; bosses.bossDeath = list[2]; bosses.bossDragon = list[3]; bosses.bossLava = list[4];
	}

	static void BuildBackgrounds(Transform _parent)
	{
		BackgroundMngr backgrounds = Add<BackgroundMngr>(_parent);
		// Five backgrounds; only the first starts active.
		backgrounds.backgroundList = Many(5, i => Obj("Background" + (i + 1), backgrounds.transform, i == 0));
		backgrounds.patchListTop = Sprites("PatchTop", 5);
		backgrounds.patchListDown = Sprites("PatchDown", 5);

		// The lands' effects, with the clip events their scripts are written to receive.
		GameObject ray = Obj("ForestRay", backgrounds.backgroundList[0].transform);
		ray.AddComponent<Animator>().AddClip("Ray", 1f, false, (1f, "animEnd"));
		ForestRay forestRay = ray.AddComponent<ForestRay>();
		forestRay.playOnStart = true;
		forestRay.otherRay = Obj("OtherRay", ray.transform).AddComponent<Animator>();

		DesertBall ball = Obj("DesertBall", backgrounds.backgroundList[1].transform).AddComponent<DesertBall>();
		ball.initPos = Obj("BallStart", ball.transform.parent, true, new Vector3(-6, 2, 0)).transform;
		ball.endPos = Obj("BallEnd", ball.transform.parent, true, new Vector3(6, 2, 0)).transform;

		GameObject lightning = Obj("Lightning", backgrounds.backgroundList[2].transform);
		// The strike clip loops and fires endStrike at six seconds.
		lightning.AddComponent<Animator>().AddClip("Strike", 6f, true, (6f, "endStrike"));
		lightning.AddComponent<Lightning>();

		GameObject rainbow = Obj("Rainbow", backgrounds.backgroundList[4].transform);
		rainbow.AddComponent<SpriteRenderer>();
		rainbow.AddComponent<Animator>().AddClip("Rainbow", 4f, false, (4f, "animationEnd"));
		rainbow.AddComponent<RainbowVFX>();
	}

	static Upgrade BuildUpgrade(UpgradesMngr _upgrades, string _name, int _id, string _desc)
	{
		Upgrade upgrade = Obj(_name, _upgrades.transform).AddComponent<Upgrade>();
		upgrade.mId = _id;
		upgrade.mDesc = _desc;
		return upgrade;
	}

	/// <summary>
	/// The shop's twelve items stand in a row under RayCheck, whose ray goes straight down through
	/// the item the row is slid to.
	/// </summary>
	static void BuildShop(Transform _parent)
	{
		UnlockablesManager shop = Add<UnlockablesManager>(_parent);
		// The shop menu starts inactive.
		shop.unlockablesMenu = Obj("UnlockablesMenu", shop.transform, false);
		GameObject row = Obj("Row", shop.unlockablesMenu.transform, true, new Vector3(0, 20, 0));
		shop.itemsContainer = Obj("Items", row.transform).transform;
		shop.itemList = Many(12, i =>
		{
			// Items are spaced by the shop's own itemSpacing along x, at world height 20, the same
			// height as the row.
			GameObject item = Obj("Item" + i, shop.itemsContainer, true, new Vector3(i * shop.itemSpacing, 20, 0));
			item.AddComponent<BoxCollider2D>();
			return item;
		});
		shop.buttonEndPos = Obj("ButtonEndPos", shop.transform, true, new Vector3(0, -1, 0)).transform;
		// RayCheck sits two units above the row, so its downward ray passes through the item
		// beneath it.
		Obj("RayCheck", row.transform, true, new Vector3(0, 22, 0)).AddComponent<RayCheck>();
	}

	//-------------------------------------------------------
	//  Buttons
	//-------------------------------------------------------

	/// <summary>
	/// Puts a button on each menu for every method the menu's buttons call; the scripts' own
	/// buttons move into their menus.
	/// </summary>
	static void BindButtons()
	{
		// Buttons is static, so clearing it makes a rebuilt scene start from an empty table
		// instead of adding to the buttons of an earlier build.
		Buttons.Clear();
		MainMenuManager menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
		CharacterSelection selection = UnityEngine.Object.FindObjectOfType<CharacterSelection>();
		GameObject mainMenu = menu.mainMenuItems[0];
		// The script's own play button is moved into the main menu, so it shows and hides with
		// that menu.
		Bind(mainMenu, "LevelProgression.callMenu", selection.playButton);
		Bind(mainMenu, "StoryManager.initStoryA", selection.storyButton);
		Bind(mainMenu, "CharacterSelection.nextChar", selection.nextBttn);
		Bind(mainMenu, "CharacterSelection.prevChar", selection.prevBttn);
		// A child button on the unlock button object itself, so it can be clicked only while that
		// object is active.
		Bind(selection.unlockBttn, "CharacterSelection.unlockCharacter");
		Bind(mainMenu, "LangManager.onLangClick", UnityEngine.Object.FindObjectOfType<LangManager>().langButton);
		ServicesM services = UnityEngine.Object.FindObjectOfType<ServicesM>();
		Bind(mainMenu, "GooglePlay.showLeaders", services.leadersBtn);
		Bind(mainMenu, "About.showAbout", "SettingsGame.showSettings", "UnlockablesManager.callMenu", "IAP_M.openMenu", "GooglePlay.showAchievements");
		Bind(UnityEngine.Object.FindObjectOfType<SpellBaseJump>().banner, "SpellBaseJump.onBannerClick");

		About about = UnityEngine.Object.FindObjectOfType<About>();
		Bind(about.aboutMenu, "About.hideAbout", "About.openMoreGames", "TutorialManager.onHowToPlayClick", "StoryManager.initStoryA");
		Bind(UnityEngine.Object.FindObjectOfType<LevelProgression>().menu, "LevelProgression.onPlayClick");
		Bind(menu.ingameItems.Find(i => i.name == "PauseButton"), "PauseManager.pauseGame");
		Bind(menu.goldSpriteButton.gameObject, "IAP_M.openMenuFromGame");
		Bind(UnityEngine.Object.FindObjectOfType<PauseManager>().pauseCanvas, "PauseManager.continueGame", "PauseManager.onExitClick");
		Bind(UnityEngine.Object.FindObjectOfType<Defence_M>().tapButton, "Defence_M.onTapButtonClick");

		Continue cont = UnityEngine.Object.FindObjectOfType<Continue>();
		Bind(cont.continueMenu, "Continue.onPayWithGoldClick", cont.payWithCoinsBttn);
		Bind(cont.continueMenu, "Continue.onPayWithVideo", cont.payWithVideoBttn);
		Bind(cont.continueMenu, "Continue.close");
		IAP_M iap = UnityEngine.Object.FindObjectOfType<IAP_M>();
		Bind(iap.gemsToGoldMenu, "IAP_M.onGemsToCoinsClick", "IAP_M.closeGemsToGoldPopup");
		Bind(iap.iapMenu, "IAP_M.BuyIAP", "IAP_M.closeMenu");
		Bind(UnityEngine.Object.FindObjectOfType<PromoPopup>().promoMenu, "PromoPopup.onBuyClick", "PromoPopup.onCloseClick");

		UpgradesMngr upgrades = UnityEngine.Object.FindObjectOfType<UpgradesMngr>();
		Bind(upgrades.upgradesMenu, "UpgradesMngr.onPayWithGoldClick", upgrades.payWithCoinsBttn);
		Bind(upgrades.upgradesMenu, "UpgradesMngr.onPayWithVideoClick", upgrades.payWithVideoBttn);
		Bind(upgrades.upgradesMenu, "UpgradesMngr.selectUpgrade", "UpgradesMngr.hideUpgradesMenu");
		Bind(UnityEngine.Object.FindObjectOfType<GameComplete_M>().gameCompleteObj, "GameComplete_M.onSkipClick");

		ResultScreen result = UnityEngine.Object.FindObjectOfType<ResultScreen>();
		Bind(result.resultMenu, "ResultScreen.shareToFacebook", result.facebookBttn);
		Bind(result.resultMenu, "ResultScreen.shareToTwitter", result.twitterBttn);
		Bind(result.resultMenu, "ResultScreen.openShareDialog", result.shareBttn);
		Bind(result.resultMenu, "GooglePlay.showLeaders", result.leaderBttn);
		// The method names must match the script's spelling exactly, since Click looks them up by
		// reflection.
		Bind(result.resultMenu, "ResultScreen.rerty", "ResultScreen.onInviteClick");
		Bind(result.backButton, "ResultScreen.goToMainMenu");
		Bind(result.chestObj, "ChestButton.onChestClick");
		WatchAdForCoins watch = UnityEngine.Object.FindObjectOfType<WatchAdForCoins>();
		// The ad button is moved into the chest menu and registered as it is, without a new
		// object.
		watch.adButton.transform.SetParent(watch.chestMenu.transform);
		Add(watch.adButton, "WatchAdForCoins.onWatchAdClick");
		Bind(watch.chestMenu, "WatchAdForCoins.hideChestMenu");

		SettingsGame settings = UnityEngine.Object.FindObjectOfType<SettingsGame>();
		Bind(settings.settingsMenu, "SettingsGame.hideSettings", "ServicesM.AndroidToggleConnection");
		Bind(settings.restoreBttn, "RestorePurchases.showRestoreMenu");
		Bind(UnityEngine.Object.FindObjectOfType<RestorePurchases>().restoreMenu, "RestorePurchases.restorePurchases", "RestorePurchases.hideRestoreMenu");
		// The Google Play toggle is left out; the sign-in switch is reached through
		// ServicesM.AndroidToggleConnection, bound above.
		foreach (CustomToggle toggle in settings.toggeList.Where(t => t.toggleType != CustomToggle.toggleTypeEnum.GooglePlay))
		{
			// The key carries the toggle's object name, so "click CustomToggle.onToggleClick Name"
			// finds this entry and Click calls the method on the object with that name.
			Bind(settings.settingsMenu, "CustomToggle.onToggleClick " + toggle.name);
		}

		StoryManager story = UnityEngine.Object.FindObjectOfType<StoryManager>();
		Bind(story.storyMenu, "StoryManager.onNextClick", "StoryManager.skipStory");
		UnlockablesManager shop = UnityEngine.Object.FindObjectOfType<UnlockablesManager>();
		Bind(shop.unlockablesMenu, "UnlockablesManager.onBuyClick", UnityEngine.Object.FindObjectOfType<BuyButton>().buyBttn);
		Bind(shop.unlockablesMenu, "UnlockablesManager.hideMenu", "UnlockablesManager.nextItem", "UnlockablesManager.prevItem");
		GoldSetNotif notice = UnityEngine.Object.FindObjectOfType<GoldSetNotif>();
		Bind(notice.goldSetNotifMenu, "GoldSetNotif.onMarkClick", "GoldSetNotif.hideMenu");
		Bind(menu.unlockNotif, "MainMenuManager.onUnlockNotifAcept", "MainMenuManager.onUnlockNotifClose");
		Bind(menu.goldTransformMenu, "MainMenuManager.onGoldTransNotifClose");

		GooglePlay googlePlay = UnityEngine.Object.FindObjectOfType<GooglePlay>();
		Bind(googlePlay.conflictPopup, "GooglePlay.onChooseLocalClick", "GooglePlay.onChooseCloudClick");
		Bind(googlePlay.sameDataMenu, "GooglePlay.hideSameDataMenu");
		Bind(googlePlay.cloudDataErrorMenu, "GooglePlay.hideCloudDataErrorMenu");
	}

	/// <summary>
	/// A button for each of these methods on the object _menu.
	/// </summary>
	static void Bind(GameObject _menu, params string[] _methods)
	{
		foreach (string method in _methods)
		{
			// Each method gets its own new child of the menu, named after the method and carrying
			// a fresh Button.
			Add(Obj(method, _menu.transform).AddComponent<Button>(), method);
		}
	}

	/// <summary>
	/// The script's own button for _method, moved into _menu.
	/// </summary>
	static void Bind(GameObject _menu, string _method, Component _button)
	{
		// The existing button is moved into the menu, so it is hidden whenever the menu is closed.
		_button.transform.SetParent(_menu.transform);
		Add(_button.GetComponent<Button>(), _method);
	}

	static void Add(Button _button, string _method)
	{
		// A method can have several buttons; each one is appended to that method's list.
		if (!Buttons.ContainsKey(_method))
		{
			Buttons[_method] = new List<Button>();
		}
		Buttons[_method].Add(_button);
	}

	//-------------------------------------------------------
	//  The filler
	//-------------------------------------------------------

	/// <summary>
	/// Gives every script in the scene a blank for each serialized reference still empty: a child
	/// object carrying the component (plus the Animator and SpriteRenderer scripts fetch from
	/// references), a blank asset, or an empty list. Panels and menus start closed.
	/// </summary>
	static void FillScene()
	{
		// Includes scripts on inactive objects, so closed menus are filled too.
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true))
		{
			Fill(script);
		}
	}

	static void Fill(MonoBehaviour _script)
	{
		// Engine and library components are skipped; only the game's own scripts are filled.
		if (_script.GetType().Assembly != typeof(Game).Assembly)
		{
			return;
		}

		// Walks up the base types while they belong to the game's assembly; DeclaredOnly makes
		// each field come up once, at the level that declares it.
		for (Type type = _script.GetType(); type != null && type.Assembly == typeof(Game).Assembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsPublic)
				{
					continue;
				}
				object value = field.GetValue(_script);
				// A Unity object counts as empty when its bool test fails; any other value only
				// when it is null. Hand-wired references and existing lists are kept.
				if (value is UnityEngine.Object unityObject ? unityObject : value != null)
				{
					continue;
				}
				object blank = MakeBlank(field.FieldType, field.Name, _script.transform);
				// Field types the filler does not handle, such as strings and value types, are
				// left as they are.
				if (blank != null)
				{
					field.SetValue(_script, blank);
				}
			}
		}
	}

	static object MakeBlank(Type _type, string _name, Transform _parent)
	{
		if (_type == typeof(Sprite)) return new Sprite(_name);
		if (_type == typeof(AudioClip)) return new AudioClip(_name);
		if (_type == typeof(Material)) return new Material(_name);
		if (_type == typeof(TMP_FontAsset)) return new TMP_FontAsset(_name);
		// Textures are one pixel by one pixel.
		if (_type == typeof(Texture2D)) return new Texture2D(1, 1);
		if (_type == typeof(GameObject) || typeof(Component).IsAssignableFrom(_type))
		{
			// A GameObject field gets an inactive object, which is why panels and menus start
			// closed; a component field's object starts active. Both are placed at the parent's
			// position.
			GameObject go = Obj(_name, _parent, _type != typeof(GameObject), _parent.position);
			// A Transform field takes the new object's own transform; a GameObject field returns
			// the object itself below.
			Component component = typeof(Transform).IsAssignableFrom(_type) ? go.transform : _type == typeof(GameObject) ? null : AddBlank(go, _type);
			// Every blank object gets a renderer and an Animator unless the added component
			// already brought them.
			if (go.GetComponent<Renderer>() == null) go.AddComponent<SpriteRenderer>();
			if (go.GetComponent<Animator>() == null) go.AddComponent<Animator>();
			return component ?? (object)go;
		}

		if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(_type);
		// Lists are created empty and arrays get length zero.
		if (_type.IsArray) return Array.CreateInstance(_type.GetElementType(), 0);
		return null;
	}

	static Component AddBlank(GameObject _go, Type _type)
	{
		// A CustomButton gets a Button first, and a CustomToggle gets a Button and then a
		// CustomButton, before the component itself is added.
		if (_type == typeof(CustomButton)) _go.AddComponent<Button>();
		if (_type == typeof(CustomToggle)) AddBlank(_go, typeof(CustomButton));
		Component component = _go.AddComponent(_type);
		if (component is MonoBehaviour script)
		{
			// A new blank script is filled in turn, so its own empty references get blanks too.
			Fill(script);
		}
		return component;
	}

	static T Blank<T>(string _name, Transform _parent) where T : Component
	{
		return (T)AddBlank(Obj(_name, _parent), typeof(T));
	}

	//-------------------------------------------------------
	//  Helpers
	//-------------------------------------------------------

	static GameObject Obj(string _name, Transform _parent = null, bool _active = true, Vector3? _pos = null)
	{
		GameObject go = new GameObject(_name);
		if (_parent != null)
		{
			// Parenting keeps the local transform; a position given afterwards is set in world
			// space.
			go.transform.SetParent(_parent, false);
		}
		if (_pos.HasValue)
		{
			go.transform.position = _pos.Value;
		}
		// Active state is set last, after the object has its parent and position.
		go.SetActive(_active);
		return go;
	}

	static T Add<T>(Transform _parent) where T : Component
	{
		return Obj(typeof(T).Name, _parent).AddComponent<T>();
	}

	static List<T> Many<T>(int _count, Func<int, T> _make)
	{
		return Enumerable.Range(0, _count).Select(_make).ToList();
	}

	static List<Sprite> Sprites(string _name, int _count)
	{
		// Numbering starts at 1: Sprites("Ring", 5) gives Ring1 to Ring5.
		return Many(_count, i => new Sprite(_name + (i + 1)));
	}

	static Vector3 OnCircle(Vector3 _centre, float _radius, int _i, int _count)
	{
		// Point 0 is at the top and later points go clockwise. With centre (0, -1), radius 2 and
		// four points, point 0 is at about (0, 1) and point 1 at about (2, -1).
		float angle = Mathf.PI / 2 - _i * 2 * Mathf.PI / _count;
		return _centre + new Vector3(Mathf.Cos(angle) * _radius, Mathf.Sin(angle) * _radius, 0);
	}
}

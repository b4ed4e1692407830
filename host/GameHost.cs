/*
 * Boots the game's scenes against a save folder and then turns one text command at a time into
 * player input: waiting, pressing a bound button, tracing over the ring, pressing a key or
 * answering a native dialog. A click only gets through if Scenes.Buttons, which is built with the
 * Game scene, has an on-screen interactable button for the target; the method is then found and
 * called by reflection. Each input is followed by Player.Step so the game processes it in a frame.
 * Start must run before Execute, because it sets the save paths and loads scene 0. Show builds a
 * plain-text snapshot by reading the managers' Ins singletons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

/// <summary>
/// Does the Unity player's part for the game's scripts: registers the scenes, runs frames at 60 a
/// second and turns typed commands into the player's taps, traces and keys.
/// </summary>
public class GameHost
{
	/// <summary>
	/// Folder that holds PlayerPrefs.json and Cloud.json; Start creates it if it is missing.
	/// </summary>
	readonly string saveDir;

	public GameHost(string _saveDir)
	{
		saveDir = _saveDir;
	}

	/// <summary>
	/// Launches the app: the Loading scene loads Game and the main menu enters.
	/// </summary>
	public void Start()
	{
		// Reset runs first, so the paths and the scene load below act on a freshly reset player.
		Player.Reset();
		Directory.CreateDirectory(saveDir);
		// Both file paths are set before the scene loads, so any script that reads saved data
		// while starting up reads from saveDir.
		PlayerPrefs.FilePath = Path.Combine(saveDir, "PlayerPrefs.json");
		CloudServices.FilePath = Path.Combine(saveDir, "Cloud.json");
		// The trailing separator is cut so that paths the game appends to dataPath get exactly one
		// separator.
		Application.dataPath = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

		Scenes.Register();
		// Index 0 is "Loading" because Scenes.Register registers it first.
		SceneManager.LoadScene(0);
		// Two seconds give the Loading scene time to load Game and let the main menu enter before
		// the first screen is printed.
		Player.Run(2f);
		Console.WriteLine(Show());
	}

	/// <summary>
	/// Runs one typed command; false once the player quits.
	/// </summary>
	public bool Execute(string _line)
	{
		// Splits into at most two pieces, the command word and the rest: "click Continue.close"
		// gives "click" and "Continue.close".
		string[] words = _line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		// The second piece can keep extra spaces after the command word, so it is trimmed; it is
		// null when the command has no argument.
		string rest = words.Length > 1 ? words[1].Trim() : null;

		switch (words[0])
		{
			case "wait":
				float seconds;
				// The invariant culture makes "0.5" parse the same way on every locale; a missing
				// or bad number shows the usage line instead.
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					goto default;
				}
				Player.Run(seconds);
				break;
			case "click":
				// A dot is required because Click splits the target at its last dot into type and
				// method.
				if (rest == null || !rest.Contains('.'))
				{
					goto default;
				}
				// "click Type.method Name" splits into target "Type.method" and argument "Name";
				// anything after the first space after the target stays in the argument.
				string[] parts = rest.Split(' ', 2);
				Click(parts[0], parts.Length > 1 ? parts[1] : null);
				break;
			case "draw":
				int point = 0;
				string[] points = (rest ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// Every word must be an integer ("draw 1 x" is rejected); point only receives the
				// parse results.
				if (points.Length == 0 || !points.All(p => int.TryParse(p, out point)))
				{
					goto default;
				}
				Draw(points.Select(int.Parse).ToArray());
				break;
			case "key":
				KeyCode key;
				// The parse ignores case, so "escape" matches KeyCode.Escape; an unknown key
				// prints a message but still reaches the quit check below.
				if (rest == null || !Enum.TryParse(rest, true, out key))
				{
					Console.WriteLine("[host] no such key: " + rest);
					break;
				}
				Input.PressKey(key);
				Player.Step();
				break;
			case "answer":
				NativeUI.Answer(rest);
				Player.Step();
				break;
			case "show":
				Console.WriteLine(Show());
				break;
			case "quit":
				// quit returns at once, without the quit-request check.
				return false;
			default:
				Console.WriteLine("[host] commands: wait S | click Type.method [arg] | draw 1 3 2 | key escape | answer TEXT | show | quit");
				break;
		}

		// Any command that leads the game to request quitting also ends the loop.
		if (Application.QuitRequested)
		{
			Console.WriteLine("[host] the game quit");
			return false;
		}
		return true;
	}

	/// <summary>
	/// What a button bound to Type.method does: a bound button must be on and interactable, and
	/// nothing reaches the game while the EventSystem is off. An argument is the method's parameter,
	/// or, for a method without one, the name of the object to press (a toggle, an upgrade...).
	/// </summary>
	public void Click(string _target, string _arg)
	{
		// Matches the game's own input gate: while the EventSystem object is inactive, no click
		// reaches any script.
		if (!UIManager.Ins.eventSystem.activeInHierarchy)
		{
			Console.WriteLine("[host] input blocked");
			return;
		}

		List<Button> buttons;
		// The key "Type.method arg" is preferred when it is registered (the settings toggles are
		// bound that way); otherwise the plain target is looked up and the argument is used later.
		string bound = _arg != null && Scenes.Buttons.ContainsKey(_target + " " + _arg) ? _target + " " + _arg : _target;
		if (!Scenes.Buttons.TryGetValue(bound, out buttons))
		{
			Console.WriteLine("[host] no button calls " + bound);
			return;
		}
		// One of the bound buttons is enough: GooglePlay.showLeaders, for example, has a button
		// both on the main menu and on the result screen.
		if (!buttons.Any(b => b.interactable && b.gameObject.activeInHierarchy))
		{
			Console.WriteLine("[host] " + bound + ": no such button on screen, or it is off");
			return;
		}

		int dot = _target.LastIndexOf('.');
		// Only types from the game scripts' assembly resolve, and the name must be the full type
		// name.
		Type type = typeof(Game).Assembly.GetType(_target.Substring(0, dot));
		string name = _target.Substring(dot + 1);
		if (type == null)
		{
			Console.WriteLine("[host] no such script: " + _target);
			return;
		}

		// First tries an overload whose parameter count fits whether an argument was given (1 or
		// 0). If there is none, it falls back to the parameterless overload, and the argument then
		// names the object to press.
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.Name == name && m.GetParameters().Length == (_arg != null ? 1 : 0)).FirstOrDefault()
			?? type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
		if (method == null)
		{
			Console.WriteLine("[host] no such method: " + _target);
			return;
		}

		// All instances of the script, including those on inactive objects.
		List<Component> targets = Find(type);
		if (method.GetParameters().Length == 0 && _arg != null)
		{
			targets = targets.Where(c => c.gameObject.name == _arg).ToList();
		}
		// An active instance is preferred, but an inactive one is still called if it is the only
		// match.
		Component target = targets.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? targets.FirstOrDefault();
		if (target == null)
		{
			Console.WriteLine("[host] nothing to press for " + _target + (_arg != null ? " " + _arg : ""));
			return;
		}

		// The single parameter is built from the argument text; for "Type.method 3" with an int
		// parameter this gives 3.
		object[] args = method.GetParameters().Length == 1 ? new object[] { Convert(_arg, method.GetParameters()[0].ParameterType) } : new object[0];
		try
		{
			method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			// An exception thrown inside the game method arrives wrapped in
			// TargetInvocationException; its inner exception goes to Player.Report, and the step
			// below still runs.
			Player.Report(e.InnerException);
		}
		Player.Step();
	}

	static List<Component> Find(Type _type)
	{
		// The generic FindObjectsOfType<T>(bool) is picked by reflection because the type is known
		// only at run time; passing true includes inactive objects.
		MethodInfo find = typeof(UnityEngine.Object).GetMethods().First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethod && m.GetParameters().Length == 1);
		return ((IEnumerable<Component>)find.MakeGenericMethod(_type).Invoke(null, new object[] { true })).ToList();
	}

	static object Convert(string _arg, Type _type)
	{
		if (typeof(Component).IsAssignableFrom(_type))
		{
			// A component parameter is filled with the object whose name equals the argument, or
			// with null if there is none.
			return Find(_type).FirstOrDefault(c => c.gameObject.name == _arg);
		}
		return System.Convert.ChangeType(_arg, _type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Presses on the first point of the ring, drags over the others and lifts the finger.
	/// </summary>
	public void Draw(int[] _points)
	{
		// The same EventSystem gate that Click uses.
		if (!UIManager.Ins.eventSystem.activeInHierarchy)
		{
			Console.WriteLine("[host] input blocked");
			return;
		}

		Vector3 pos = Vector3.zero;
		for (int i = 0; i < _points.Length; i++)
		{
			// Draw numbers are 1-based into the eight vertex buttons, so point 3 is
			// vertexButtonList[2]; numbers out of range or on inactive points are reported and
			// skipped.
			Vertex vertex = _points[i] >= 1 && _points[i] <= BaseManager.Ins.vertexButtonList.Count
				? BaseManager.Ins.vertexButtonList[_points[i] - 1].GetComponent<Vertex>() : null;
			if (vertex == null || !vertex.gameObject.activeInHierarchy)
			{
				Console.WriteLine("[host] point " + _points[i] + " is not on the ring");
				continue;
			}

			pos = vertex.transform.position;
			Input.SetMouse(pos, true);
			// The start of the trace is tied to index 0, so when the first number is skipped, the
			// trace begins with onDrawContinue.
			if (i == 0)
			{
				vertex.onStartDraw();
			}
			else
			{
				vertex.onDrawContinue();
			}
			// One frame for each point, so the game sees the finger at each position in turn.
			Player.Step();
		}

		// The finger lifts where the last valid point was, or at the origin if no point was valid.
		Input.SetMouse(pos, false);
		Player.Step();
	}

	//-------------------------------------------------------
	//  show
	//-------------------------------------------------------

	static readonly (string name, Func<GameObject> menu)[] menus =
	{
		("story", () => StoryManager.Ins.storyMenu),
		("game complete", () => GameComplete_M.Ins.gameCompleteObj),
		("result", () => ResultScreen.Ins.resultMenu),
		("continue", () => Continue.Ins.continueMenu),
		("pause", () => PauseManager.Ins.pauseCanvas),
		("upgrades", () => UpgradesMngr.Ins.upgradesMenu),
		("stage popup", () => LevelProgression.Ins.menu),
		("shop", () => UnlockablesManager.Ins.unlockablesMenu),
		("settings", () => SettingsGame.Ins.settingsMenu),
		("about", () => About.Ins.aboutMenu),
		("gem store", () => IAP_M.Ins.iapMenu),
		("gems to gold", () => IAP_M.Ins.gemsToGoldMenu),
		("promo", () => PromoPopup.Ins.promoMenu),
		("chest", () => ResultScreen.Ins.chestObj),
		("chest menu", () => WatchAdForCoins.Ins.chestMenu),
		("conflict popup", () => GooglePlay.Ins.conflictPopup),
		("same data notice", () => GooglePlay.Ins.sameDataMenu),
		("gold set notice", () => GoldSetNotif.Ins.goldSetNotifMenu),
		("unlock notice", () => MainMenuManager.Ins.unlockNotif),
		("gold to gems notice", () => MainMenuManager.Ins.goldTransformMenu),
		("cloud loading", () => LoadingCallback.Ins.loadingMenu),
		("loading", () => LevelManager.Ins.loadingPanel),
		("stage jump banner", () => SpellBaseJump.Ins.banner),
		("tutorial", () => TutorialManager.Ins.tutoriaObj),
		("defence tap bar", () => Defence_M.Ins.tapButton),
		("danger label", () => UxManager.Ins.dangerLabel.gameObject),
		("soul strike label", () => UxManager.Ins.ssLabel.gameObject),
		("new base label", () => UxManager.Ins.newBaseLabel.gameObject),
		("grave", () => LevelManager.Ins.CurrentHero.grave),
	};

	/// <summary>
	/// The screen as the player sees it: what is open, the run's numbers and the texts shown.
	/// </summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		if (LevelManager.Ins == null)
		{
			// Until LevelManager exists, the Game scene is not up and nothing else can be read.
			return "screen: loading";
		}

		// m.menu() is tested as a Unity object first, so a missing menu counts as closed instead
		// of throwing.
		List<string> open = menus.Where(m => m.menu() && m.menu().activeInHierarchy).Select(m => m.name).ToList();
		// Only the first eight entries, story through stage popup, count as whole screens, and the
		// earliest one in the array wins. With result and chest both open, the screen is "result"
		// and chest appears only in the open list.
		string screen = open.FirstOrDefault(n => Array.FindIndex(menus, m => m.name == n) <= 7)
			?? (Game.isIngame() ? "game" : MainMenuManager.Ins.logoTitle.gameObject.activeInHierarchy ? "main menu" : "menus");
		sb.AppendLine("screen: " + screen + (Time.timeScale == 0 ? " (time frozen)" : ""));
		sb.AppendLine("open: " + (open.Count > 0 ? string.Join(", ", open) : "-"));

		LevelManager lm = LevelManager.Ins;
		Hero hero = lm.CurrentHero;
		// The witch is never shown as locked; any other hero is locked until DataManager reports
		// it owned.
		string locked = Game.c_Hero != Game.H_WITCH && !DataManager.Ins.haveHeroe() ? " (locked, unlock button shown)" : "";
		sb.AppendLine("hero: " + Game.getHeroId() + locked + "  difficulty: " + Text(CharacterSelection.Ins.difficultyLabel.text)
			+ "  play: " + (CharacterSelection.Ins.playButton.GetComponent<Button>().interactable ? "on" : "off")
			+ "  outfit: " + Outfit(hero) + "  star: " + (GameComplete_M.Ins.starImage.enabled && GameComplete_M.Ins.starImage.sprite ? GameComplete_M.Ins.starImage.sprite.name : "-"));
		sb.AppendLine("level: " + Game.c_Level + "  base: " + Game.c_Base_value + " points  score: " + lm.mScore + "  best: "
			+ DataManager.Ins.getIntValue(DataManager.Ins.bestScoreKey) + "  round gold: " + lm.roundGold + "  gems: " + DataManager.Ins.getGems()
			+ "  level gems: " + GemsManager.Ins.LevelGemsToGive + "  hearts: " + hero.life);

		// The enemy line appears only once a run has started and an enemy is set.
		if (lm.gameStarted && lm.currentEnemy)
		{
			Character enemy = lm.currentEnemy;
			// Valid nodes are listed only while the current card's line has points in it.
			string spell = CardsManager.Ins.cCard && CardsManager.Ins.cCard.lineR.positionCount > 0 && lm.mValidNodes != null ? string.Join(" ", lm.mValidNodes) : "-";
			// timeToShow is in milliseconds: 4200 prints as "4.2s".
			sb.AppendLine("enemy: " + enemy.name + (BossManager.Ins.isBossActive ? " (boss)" : "") + " life " + enemy.life + "/" + enemy.totalLife
				+ "  monsters left: " + lm.enemyCount + "  card: " + spell + "  time left: " + (lm.timeToShow / 1000f).ToString("F1", CultureInfo.InvariantCulture) + "s"
				+ "  soul strike: " + (SSManager.Ins.isActive() ? "on" : "off") + " meter " + SSManager.Ins.ssBar.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
		}

		foreach (string line in Texts(open))
		{
			sb.AppendLine(line);
		}
		if (NativeUI.HasPendingDialog)
		{
			sb.AppendLine("dialog: " + string.Join(" / ", NativeUI.PendingButtons));
		}
		// TrimEnd drops the newline after the last line.
		return sb.ToString().TrimEnd();
	}

	static string Text(string _text)
	{
		return string.IsNullOrEmpty(_text) ? "-" : _text;
	}

	static string Outfit(Hero _hero)
	{
		// Lists the part names of the outfit animators, skipping parts that have no name.
		List<string> parts = _hero.mSetAdmin.setListAnim.Select(a => a.GetComponent<SetPart>().partName).Where(p => !string.IsNullOrEmpty(p)).ToList();
		return parts.Count > 0 ? string.Join(", ", parts) : "-";
	}

	/// <summary>
	/// The label and font lines always come first; every other line needs its menu name, exactly as
	/// written in the menus array, to be open.
	/// </summary>
	static IEnumerable<string> Texts(List<string> _open)
	{
		LocalizationLabels labels = LocalizationLabels.Ins;
		yield return "labels: " + labels.howToPlay.text + " | " + labels.story.text + " | " + labels.score.text + " | " + labels.continueTitle.text + " | " + labels.loading.text;
		// Only images with an override sprite are listed, by that sprite's name.
		string images = string.Join(", ", new[] { labels.logoImg, labels.dangerImg, labels.defendImg }.Where(i => i.overrideSprite).Select(i => i.overrideSprite.name));
		yield return "fonts: " + (labels.howToPlay.font ? labels.howToPlay.font.name : "-") + " / " + (labels.diffLabel.font ? labels.diffLabel.font.name : "-") + (images != "" ? "  images: " + images : "");

		if (_open.Contains("stage popup")) yield return "stage popup: " + LevelProgression.Ins.levelTitle.text + "  marks: " + LevelProgression.Ins.enImgList_mark.Count(m => m.enabled);
		if (_open.Contains("continue")) yield return "continue: cost " + Continue.Ins.coinsText.text + "  video: " + (Continue.Ins.usedVideoReviveImg.activeSelf ? "used" : "available");
		if (_open.Contains("result")) yield return "result: score " + ResultScreen.Ins.scoreNum.text + "  best " + ResultScreen.Ins.bestNum.text + "  gems " + ResultScreen.Ins.levelGems.text;
		if (_open.Contains("upgrades")) yield return "upgrades: " + UpgradesMngr.Ins.mDescLabel.text + "  price " + UpgradesMngr.Ins.payWithCoinsTxt.text;
		if (_open.Contains("shop")) yield return "shop: " + UnlockablesManager.Ins.titleLabel.text + " - " + UnlockablesManager.Ins.descLabel.text + "  price " + UnlockablesManager.Ins.priceLabel.text
			+ "  button: " + ButtonState(BuyButton.Ins);
		if (_open.Contains("story")) yield return "story: " + StoryManager.Ins.textUp.text + " / " + StoryManager.Ins.textDown.text;
		if (_open.Contains("game complete")) yield return "game complete: " + GameComplete_M.Ins.topText.text + " / " + GameComplete_M.Ins.bottomText.text;
		if (_open.Contains("gem store")) yield return "gem store: " + string.Join(", ", new[] { IAP_M.Ins.smallBagPriveLabel, IAP_M.Ins.mediumBagPriveLabel, IAP_M.Ins.bigBagPriveLabel, IAP_M.Ins.bunchBagPriveLabel }.Select(l => l.text));
		if (_open.Contains("gems to gold")) yield return "gems to gold: " + IAP_M.Ins.gemsToGoldTitle.text + "  cost " + IAP_M.Ins.gemsToGoldPrice.text;
		// The description's line breaks are replaced so the promo stays on one output line.
		if (_open.Contains("promo")) yield return "promo: " + PromoPopup.Ins.titleLabel.text + "  " + PromoPopup.Ins.descLabel.text.Replace("\n", " ") + "  " + PromoPopup.Ins.priceLabel.text;
		if (_open.Contains("conflict popup")) yield return "conflict: device gems " + GooglePlay.Ins.localGems.text + " best " + GooglePlay.Ins.localScore.text + "  cloud gems " + GooglePlay.Ins.cloudGems.text + " best " + GooglePlay.Ins.cloudScore.text;
		if (_open.Contains("same data notice")) yield return "notice: " + GooglePlay.Ins.sameDataMenuText.text;
		if (_open.Contains("stage jump banner")) yield return "banner: " + SpellBaseJump.Ins.startLabel.text + " - " + SpellBaseJump.Ins.baseLabel.text;
		// A stored value of 0 under the toggle's key prints as "on"; any other value prints as
		// "off".
		if (_open.Contains("settings")) yield return "settings: " + string.Join(", ", SettingsGame.Ins.toggeList.Select(t => t.name + " " + (DataManager.Ins.getIntValue(ToggleKey(t)) == 0 ? "on" : "off")))
			+ "  music muted: " + MusicManager.Ins.ingameAS.mute + "  sounds blocked: " + SoundFX.Ins.blockSounds;
	}

	static string ButtonState(BuyButton _button)
	{
		Sprite icon = _button.buyBttn.mNormalIcon;
		// The icon compared against the lock sprite means "buy", against the unequip sprite
		// "unequip", and anything else "equip".
		string state = icon == _button.lockImg ? "buy" : icon == _button.unequipImg ? "unequip" : "equip";
		return state + (_button.buyBttn.GetComponent<Button>().interactable ? "" : " (off)");
	}

	static string ToggleKey(CustomToggle _toggle)
	{
		// dataKey is a non-public field, so it is read by reflection to find the PlayerPrefs key
		// behind each toggle.
		return (string)typeof(CustomToggle).GetField("dataKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_toggle);
	}
}

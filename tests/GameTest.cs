using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh launch of the game through the host, with its own save folder: the
/// statics of the game and the stand-ins go back to their values before the first launch.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<(FieldInfo field, object value)> statics = Snapshot();

	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected GameHost host;
	protected StringWriter output = new StringWriter();
	/// <summary>
	/// The device's language for the next launch.
	/// </summary>
	protected string deviceCulture = "en-US";
	readonly TextWriter console = Console.Out;

	static List<(FieldInfo, object)> Snapshot()
	{
		return new[] { typeof(Game).Assembly, typeof(Player).Assembly }.SelectMany(a => a.GetTypes())
			.Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly)
			.Select(f => (f, f.GetValue(null))).ToList();
	}

	/// <summary>
	/// Launches the game; _prefs are stored before the launch, as a device that played before. The
	/// tutorials are off unless a test turns them on.
	/// </summary>
	protected void Launch(params (string key, object value)[] _prefs)
	{
		foreach ((FieldInfo field, object value) in statics)
		{
			field.SetValue(null, value);
		}
		Player.Errors.Clear();
		CultureInfo.CurrentUICulture = new CultureInfo(deviceCulture);
		Console.SetOut(output);

		Directory.CreateDirectory(saveDir);
		PlayerPrefs.FilePath = Path.Combine(saveDir, "PlayerPrefs.json");
		PlayerPrefs.SetInt(DataManager.KEY_TUTO_ACTIVE, 1);
		foreach ((string key, object value) in _prefs)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else PlayerPrefs.SetString(key, (string)value);
		}

		host = new GameHost(saveDir);
		host.Start();
	}

	protected void Do(params string[] _commands)
	{
		foreach (string command in _commands)
		{
			host.Execute(command);
		}
	}

	protected bool WaitUntil(Func<bool> _condition, float _seconds = 10f)
	{
		for (int frame = 0; frame < _seconds * Player.FramesPerSecond; frame++)
		{
			if (_condition())
			{
				return true;
			}
			Player.Step();
		}
		return _condition();
	}

	protected string Show()
	{
		return host.Show();
	}

	/// <summary>
	/// Play, the stage popup's play, and the first monster standing before the hero.
	/// </summary>
	protected void StartRun()
	{
		Do("click LevelProgression.callMenu", "wait 0.6", "click LevelProgression.onPlayClick");
		Assert.True(WaitUntil(RoundOpen), "the first round never started");
	}

	protected static bool RoundOpen()
	{
		return Game.isIngame() && !LevelManager.Ins.blockDrawArea && LevelManager.Ins.currentEnemy.isOnPos;
	}

	/// <summary>
	/// Traces the spell on the card.
	/// </summary>
	protected void TraceSpell()
	{
		Do("draw " + string.Join(" ", LevelManager.Ins.mValidNodes));
	}

	/// <summary>
	/// Traces spells until the current monster dies.
	/// </summary>
	protected void KillEnemy()
	{
		Character enemy = LevelManager.Ins.currentEnemy;
		for (int i = 0; i < 30 && !enemy.getDeadStatus(); i++)
		{
			Assert.True(WaitUntil(RoundOpen), "no round to trace in");
			TraceSpell();
			WaitUntil(() => !LevelManager.Ins.isHeroAttacking || enemy.getDeadStatus(), 3f);
		}
		Assert.True(enemy.getDeadStatus(), enemy.name + " did not die");
	}

	protected void NoErrors()
	{
		Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors));
	}

	public void Dispose()
	{
		Console.SetOut(console);
		PlayerPrefs.FilePath = null;
		try { Directory.Delete(saveDir, true); } catch (IOException) { }
	}
}

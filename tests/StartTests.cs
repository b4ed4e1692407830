using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 1: the start.
/// </summary>
public class StartTests : GameTest
{
	[Fact]
	public void LoadingLoadsGameAndTheMenuEntersInTheDeviceLanguage()
	{
		Launch();
		string screen = Show();
		Assert.Contains("screen: main menu", screen);
		Assert.Contains("labels: How to play | Story | Score", screen);
		Assert.True(MainMenuManager.mainEntranceDone);
		Assert.Equal(0f, MainMenuManager.Ins.fadePanel.alpha);
		Assert.Equal(1f, MainMenuManager.Ins.playButtons.alpha);
		Assert.Equal("0", MainMenuManager.Ins.currGemText.text);
		Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEY_LANG_SETTED));
		NoErrors();
	}
}

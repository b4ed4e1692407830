/*
 * Runs the game-complete screen. showGameCompleteImage fades the screen in from black, shows
 * localized texts and the current hero's picture, and raises both a saved per-hero completion
 * count and a static session count. Skipping is blocked for 0.8 seconds; after that, onSkipClick
 * fades to black and returns to the menu. setStar turns the saved count into a bronze, silver or
 * gold star.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GameComplete_M : MonoBehaviour {

	[Header("Stars")]
	public Image starImage;
	public Sprite bronceStar, silverStar, goldStar;

	[Header("Hero Images")]
	public GameObject gameCompleteObj;
	public CanvasGroup gameCompleteMenu;
	public Image heroImage;

	public System.Collections.Generic.List<Sprite> heroSprites;

	[Header("Texts")]
	public TextMeshProUGUI topText;
	public TextMeshProUGUI bottomText;

	[Header("Panels")]
	public Image blackPanel;

	private bool canSkip;

	public static GameComplete_M Ins = null;
	void Awake () {
		Ins = this;
	}

	/// <summary>
	/// Static, so these values outlive this object and are shared across scenes; gameCompletedRetry
	/// is set when the screen is skipped.
	/// </summary>
	public static bool gameCompletedRetry;
	public static int gameCompletedAmount;
	public void increaseGameCompleteTimes()
	{
		// The hero id is prefixed to the key, so each hero keeps its own completion count.
		string key = Game.getHeroId () + DataManager.GAME_COMPLETED_TIMES;

		int retVal = DataManager.Ins.getIntValue (key);
		retVal++;

		DataManager.Ins.saveIntValue (key, retVal);
	}

	public void onSkipClick()
	{
		if (!canSkip)
			return;

		// The panel is first snapped to transparent so the fade starts from zero. hideElements
		// runs once the panel is fully black, while the menu call below happens at once.
		blackPanel.DOFade (0, 0);
		blackPanel.DOFade (1, 0.3f).OnComplete(hideElements);
		gameCompletedRetry = true;
		LevelProgression.Ins.callMenuFromGameEnd ();

	}

	public void hideElements()
	{
		MainMenuManager.Ins.hideGold ();
		gameCompleteObj.SetActive (false);
	}

	public void activateSkip()
	{
		canSkip = true;
	}

	public void showGameCompleteImage()
	{
		SoundFX.Ins.Play (SoundFX.Ins.ssSnd);

		canSkip = false;
		// Invoke finds activateSkip by its name, so renaming that method would keep skipping
		// disabled.
		Invoke ("activateSkip", 0.8f);

		blackPanel.DOFade (1, 0);
		blackPanel.DOFade (0, 0.3f);

		topText.text = LocalizationManager.Ins.GetLocalizedValue (LocKeys.GAME_COMPLETE_TITLE);
		bottomText.text = LocalizationManager.Ins.GetLocalizedValue (LocKeys.GAME_COMPLETE_DESC);

		gameCompleteObj.SetActive (true);

		increaseGameCompleteTimes ();

		gameCompletedAmount++;

		// heroSprites must be ordered witch, mage, racoon, white witch; any other hero leaves the
		// previous sprite in place.
		switch (Game.c_Hero) {
		case Game.H_WITCH:
			heroImage.sprite = heroSprites [0];
			break;
		case Game.H_MAGE:
			heroImage.sprite = heroSprites [1];
			break;
		case Game.H_RACOON:
			heroImage.sprite = heroSprites [2];
			break;
		case Game.H_WHITE_WITCH:
			heroImage.sprite = heroSprites [3];
			break;
		}
	}

	public void hideStar()
	{
		starImage.enabled = false;
	}

	public void showStar()
	{
		starImage.enabled = true;
	}

	public void setStar()
	{
		string key = Game.getHeroId () + DataManager.GAME_COMPLETED_TIMES;

		int retVal = DataManager.Ins.getIntValue (key);

		// Thresholds on the saved count: 0 hides the star, 1 gives bronze, 2 silver, 3 or more
		// gold. For example, a hero finished twice shows silver.
		if (retVal >= 3) {
			showStar ();
			starImage.sprite = goldStar;
		} else if (retVal >= 2) {
			showStar ();
			starImage.sprite = silverStar;
		} else if (retVal >= 1) {
			showStar ();
			starImage.sprite = bronceStar;
		} else {
			hideStar ();
		}
	}
}

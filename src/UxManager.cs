/*
 * Runs the on-screen label sequences: a white screen flash, the soul-strike label, the best-score
 * label, the new-base label with its spell area, and the blinking danger label. Each sequence
 * chains DOTween OnComplete callbacks and Invoke timers, so its steps run in a fixed order. The
 * Tween fields hold the running tween of each sequence so resetLabels can kill it, cancel the
 * timers it names and hide the labels. The new-base sequence ends by resetting BaseManager and
 * requesting a pooled enemy from LevelManager, and the danger sequence ends by calling the boss;
 * other scripts reach all of it through the static Ins set in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UxManager : MonoBehaviour {

	public static UxManager Ins;

	[Header("Flash")]
	public GameObject whiteFlashObj;
	public Image whiteFlash;

	[Header("Soul Strike")]
	public Transform ssLabel;
	public Transform ssInitPos;
	public Transform ssEndPos;
	public Transform ssEndPosLeft;
	private Vector3 ssLabelInitPos;

	[Header("Best Score")]
	public Image bestScoreLabel;
	public Transform bestScoreInitPos;
	public Transform bestScoreEndPos;
	private Vector3 bestScoreLabelInitPos;

	/// <summary>
	/// isNewBaseActive is true from enterNewSpellArea until endNewBase, while the spell area slides
	/// in and the label exits.
	/// </summary>
	[Header("New Base")]
	public bool isNewBaseActive;

	public Transform newBaseSpellArea;
	public Transform newBaseSpellAreaInitPos;
	public Transform newBaseSpellAreaEndPos;
	public Transform newBaseSpellAreaEndPosiPhoneX;
	public Transform newBaseLabel;
	public Transform newBaseInitPos;
	public Transform newBaseEndPos;
	public Transform newBaseExitPos;

	[Header("New Base - Spell Area Sprites")]
	public Sprite sprtBase4;
	public Sprite sprtBase5;
	public Sprite sprtBase6;
	public Sprite sprtBase7;
	public Sprite sprtBase8;

	//Danger
	[Header("Danger Label")]
	public Image dangerLabel;
	/// <summary>
	/// Incremented on each danger fade-in. Starting from 0 with the defaults, four blinks of 0.4 s
	/// in, 0.4 s hold and 0.4 s out run first, so the boss is called after about 4.8 s.
	/// </summary>
	public int dangerLabelCounter;
	public float dangerLabelFadeTime = .4f;
	public int dangerLabelTimes = 4;

	//Tween
	private Tween ssLabelTween;
	private Tween bestLabelTween;
	private Tween newBaseLabelTween;
	private Tween dangerLabelTween;

	void Awake()
	{
		Ins = this;

		ssLabelInitPos = ssLabel.position;
	}

	public void resetLabels()
	{
		// Killing without completing keeps the OnComplete callbacks from firing, so no sequence
		// moves on to its next step after the reset.
		ssLabelTween.Kill();
		bestLabelTween.Kill();
		newBaseLabelTween.Kill();
		dangerLabelTween.Kill();

		// These timers would otherwise restart a sequence. A pending endSsLabel is left in place
		// because it only hides the label.
		CancelInvoke("exitSsLabel");
		CancelInvoke("deactivateBestScoreLabel");
		CancelInvoke("enterNewSpellArea");
		CancelInvoke("dangerLabelFadeOut");

		bestScoreLabel.gameObject.SetActive(false);
		ssLabel.gameObject.SetActive(false);
		newBaseLabel.gameObject.SetActive(false);
		newBaseSpellArea.gameObject.SetActive(false);
		dangerLabel.gameObject.SetActive(false);
	}

	public void activateScreenFlash()
	{
		whiteFlashObj.SetActive(true);
		// The zero-length fade sets the image opaque at once, so the 0.55 s fade-out starts from
		// full white.
		whiteFlash.DOFade(1f, .0f);
		whiteFlash.DOFade(0f, .55f).OnComplete(deactivateScreenFlash);
	}

	public void deactivateScreenFlash()
	{
		whiteFlashObj.SetActive(false);
	}

	public void activateSsLabel()
	{
		// Snapping to the start point means a repeat call restarts the entry from the same spot.
		ssLabel.position = ssInitPos.position;

		ssLabel.gameObject.SetActive(true);

		// Korean selects the clips with the _Kor suffix.
		int idx = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);

		if (idx == Game.LANG_KOREAN)
		{
			ssLabel.GetComponent<Animator>().Play("SoulStrikeLabel_Kor");
		}
		else
		{
			ssLabel.GetComponent<Animator>().Play("SoulStrikeLabel");
		}

		// After the 0.5 s entry, ssLabelWaitToExit flashes, shakes and plays the sound, holds for
		// 1 s, and exitSsLabel slides the label out to ssEndPosLeft over 0.5 s.
		ssLabelTween = ssLabel.DOMove(ssEndPos.position, .5f)
		.SetEase(Ease.Linear).OnComplete(ssLabelWaitToExit);

		// Enter, hold and exit take 2 s in all, so by 3.5 s the label is normally hidden already.
		// This timer covers the case where it is not; an earlier soul strike's timer is dropped.
		CancelInvoke("endSsLabel");
		Invoke("endSsLabel", 3.5f);
	}

	public void ssLabelWaitToExit()
	{
		activateScreenFlash();

		CameraShake.Ins.start2Shake(.25f);

		SoundFX.Ins.Play(SoundFX.Ins.ssSnd);

		Invoke("exitSsLabel", 1f);
	}

	public void exitSsLabel()
	{
		// Shows the label again in case something hid it during the 1 s hold, so the exit slide
		// stays visible.
		ssLabel.gameObject.SetActive(true);

		ssLabelTween = ssLabel.DOMove(ssEndPosLeft.position, .5f)
		.SetEase(Ease.Linear).OnComplete(endSsLabel);
	}

	public void endSsLabel()
	{
		// Reached both from the exit tween and from the 3.5 s timer; if the label is already
		// hidden, nothing happens.
		if (ssLabel.gameObject.activeInHierarchy)
		{
			ssLabel.gameObject.SetActive(false);
		}
	}

	public void activateBestScoreLabel()
	{
		bestScoreLabel.gameObject.SetActive(true);

		int idx = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);

		if (idx == Game.LANG_KOREAN)
		{
			bestScoreLabel.GetComponent<Animator>().Play("BestScoreLabel_Kor");
		}
		else
		{
			bestScoreLabel.GetComponent<Animator>().Play("BestScoreLabel");
		}

		// Alpha 0 and the start point are set first, so the 0.3 s fade-in and the 0.3 s move run
		// side by side from a clean state.
		bestScoreLabel.DOFade(0, 0);
		bestScoreLabel.transform.position = bestScoreInitPos.position;

		bestScoreLabel.DOFade(1, .3f);

		bestLabelTween = bestScoreLabel.transform.DOMove(bestScoreEndPos.position, .3f)
			.OnComplete(bestScoreWaitToExit);

	}

	public void bestScoreWaitToExit()
	{
		// The label holds for 1 s before its 0.2 s fade-out; the sound plays as the hold begins.
		Invoke("deactivateBestScoreLabel", 1f);

		SoundFX.Ins.Play(SoundFX.Ins.bestScoreSnd);
	}

	public void deactivateBestScoreLabel()
	{
		// Storing the fade-out in bestLabelTween lets resetLabels stop it as well.
		bestLabelTween = bestScoreLabel.DOFade(0f, .2f).OnComplete(bestScoreComplete);
	}

	public void bestScoreComplete()
	{
		bestScoreLabel.gameObject.SetActive(false);
	}

	public void activateNewBaseLabel()
	{
		CameraShake.Ins.setCamPos();

		newBaseLabel.position = newBaseInitPos.position;

		newBaseLabel.gameObject.SetActive(true);

		int idx = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);

		if (idx == Game.LANG_KOREAN)
		{
			// c_Base 2 to 5 maps to clips Base5 to Base8. For example, c_Base 3 plays "Base6_Kor"
			// here or "Base6" below. For any other value no clip is played, and the Animator keeps
			// its current state.
			switch (Game.c_Base)
			{
				case 2:
					newBaseLabel.GetComponent<Animator>().Play("Base5_Kor");
					break;
				case 3:
					newBaseLabel.GetComponent<Animator>().Play("Base6_Kor");
					break;
				case 4:
					newBaseLabel.GetComponent<Animator>().Play("Base7_Kor");
					break;
				case 5:
					newBaseLabel.GetComponent<Animator>().Play("Base8_Kor");
					break;
			}
		}
		else
		{
			switch (Game.c_Base)
			{
				case 2:
					newBaseLabel.GetComponent<Animator>().Play("Base5");
					break;
				case 3:
					newBaseLabel.GetComponent<Animator>().Play("Base6");
					break;
				case 4:
					newBaseLabel.GetComponent<Animator>().Play("Base7");
					break;
				case 5:
					newBaseLabel.GetComponent<Animator>().Play("Base8");
					break;
			}
		}

		// The 0.2 s entry leads to NewBaseWaitToExit (flash and sound). After 0.5 s the spell area
		// slides in for 0.5 s, then exitNewBase moves the label out over 0.5 s, and endNewBase
		// cleans up.
		newBaseLabelTween = newBaseLabel.DOMove(newBaseEndPos.position, .2f)
				.SetEase(Ease.Linear).OnComplete(NewBaseWaitToExit);
	}

	public void NewBaseWaitToExit()
	{
		activateScreenFlash();

		SoundFX.Ins.Play(SoundFX.Ins.newBaseSnd);

		// resetLabels cancels this timer, which stops the sequence before the spell area appears.
		Invoke("enterNewSpellArea", .5f);
	}

	public void enterNewSpellArea()
	{
		isNewBaseActive = true;
		RingMngr.Ins.setNormal();

		// The sprite must be set before the area is shown, so it never appears with the previous
		// base's image.
		setNewSpellAreaSprite();

		newBaseSpellArea.position = newBaseSpellAreaInitPos.position;
		newBaseSpellArea.gameObject.SetActive(true);

		if (Game.isIphoneX())
		{
			// The spell-area tween reuses newBaseLabelTween, so resetLabels kills whichever
			// new-base step is running.
			newBaseLabelTween = newBaseSpellArea.DOMove(newBaseSpellAreaEndPosiPhoneX.position, .5f).OnComplete(exitNewBase);
		}
		else
		{
			newBaseLabelTween = newBaseSpellArea.DOMove(newBaseSpellAreaEndPos.position, .5f).OnComplete(exitNewBase);
		}

	}

	public void exitNewBase()
	{
		RingMngr.Ins.flash();

		// Shows the label again so the exit slide is visible even if it was hidden during the
		// spell-area step.
		newBaseLabel.gameObject.SetActive(true);
		newBaseLabelTween = newBaseLabel.DOMove(newBaseExitPos.position, .5f)
			.SetEase(Ease.Linear).OnComplete(endNewBase);
	}

	public void endNewBase()
	{
		isNewBaseActive = false;
		RingMngr.Ins.setNormal();

		newBaseLabel.gameObject.SetActive(false);
		newBaseSpellArea.gameObject.SetActive(false);

		// Returns the spell area to its start point for the next new-base sequence.
		newBaseSpellArea.position = newBaseSpellAreaInitPos.position;

		// baseChanged is cleared and the base elements are rebuilt only after the whole sequence
		// has finished; LevelManager is then asked for a pooled enemy.
		BaseManager.Ins.baseChanged = false;
		BaseManager.Ins.setBaseElements();
		LevelManager.Ins.getPooledEnemy();
	}

	public void setNewSpellAreaSprite()
	{
		// The index is c_Base - 1, so c_Base 2 uses ringImageList[1]. c_Base must be at least 1
		// and within the list of the current hero.
		newBaseSpellArea.GetComponent<SpriteRenderer>().sprite = LevelManager.Ins.CurrentHero.mHeroElements.ringImageList[Game.c_Base - 1];
	}

	//DANGER

	public void showDangerLabel()
	{
		dangerLabel.gameObject.SetActive(true);
		// The current card flips once, when the danger sequence begins, and not on every blink.
		CardsManager.Ins.cCard.flipCard();
		dangerLabelFadeIn();
	}

	public void dangerLabelFadeIn()
	{
		dangerLabelCounter++;

		if (dangerLabelCounter > dangerLabelTimes)
		{
			dangerLabel.gameObject.SetActive(false);
			BossManager.Ins.callBoss();
		}
		else
		{
			// Each fade-in completes into dangerLabelWait, which plays the danger sound and fades
			// out after 0.4 s. The fade-out completes back into this method, which closes the loop
			// until the counter passes dangerLabelTimes.
			dangerLabelTween = dangerLabel.DOFade(1, dangerLabelFadeTime).OnComplete(dangerLabelWait);
		}

		
	}

	public void dangerLabelWait()
	{
		SoundFX.Ins.Play(SoundFX.Ins.dangerSnd);

		Invoke("dangerLabelFadeOut", .4f);
	}

	public void dangerLabelFadeOut()
	{
		dangerLabelTween = dangerLabel.DOFade(0, dangerLabelFadeTime).OnComplete(dangerLabelFadeIn);
	}
}

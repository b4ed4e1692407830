using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Soul strike meter: hits fill it, a full meter turns soul strike on, and it drains over the
/// hero's SS time before soul strike ends.
/// </summary>
public class SSManager : MonoBehaviour {

	public static SSManager Ins;

	[Header("Meter")]
	public Image ssBar;

	private int ssOffset = 1;
	private int ssTime;
	private int ssCount;
	private bool ssActive;

	void Awake(){
		Ins = this;
	}

	/// <summary>
	/// _offset is the number of hits that fill the meter, _time the soul strike length in ms.
	/// </summary>
	public void setSS(int _offset, int _time){
		ssOffset = _offset;
		ssTime = _time;
		ssCount = 0;
		ssBar.fillAmount = 0;
	}

	public void incrementSS(int _hits){
		if(ssActive){
			return;
		}

		ssCount += _hits;
		ssBar.fillAmount = Mathf.Clamp01((float)ssCount / ssOffset);

		if(ssCount >= ssOffset){
			activateSS();
		}
	}

	public bool isActive(){
		return ssActive;
	}

	public void activateSS(){
		ssActive = true;

		UxManager.Ins.activateSsLabel();
		LevelManager.Ins.CurrentHero.activateSS();
		CardsManager.Ins.setCardSs();
		BaseManager.Ins.hideSpellDots();
		LevelManager.Ins.checkTutorial();

		// The spell time bar shows the drain; the staff adds its seconds to the sheet and upgrade time.
		int drainTime = ssTime + UpgradesMngr.Ins.getSsPasiveValue();
		if(LevelManager.Ins.CurrentHero.mStaffMngr.haveStaff(Game.STAFF_SS_VAL)){
			drainTime += GeneralData.STAFF_SS_AMOUNT * 1000;
		}

		LevelManager.Ins.timeSliderTween.Kill();
		LevelManager.Ins.isDecreasingSS = true;
		LevelManager.Ins.timeSliderTween = DOTween.To(() => ssBar.fillAmount, x => ssBar.fillAmount = x, 0f, drainTime / 1000f)
			.SetEase(Ease.Linear).OnComplete(deactivateSS);
	}

	/// <summary>
	/// Empties the meter; soul strike, if on, ends.
	/// </summary>
	public void deactivateSS(){
		ssCount = 0;
		ssBar.fillAmount = 0;

		if(!ssActive){
			return;
		}

		ssActive = false;

		LevelManager.Ins.cancelSS();
		LevelManager.Ins.CurrentHero.deactivateSS();
		CardsManager.Ins.setNormalCard();
		TutorialManager.Ins.endSsTutorial();

		// Back to normal spells unless the fight has already moved on.
		Character enemy = LevelManager.Ins.currentEnemy;
		if(Game.isIngame() && enemy.isOnPos && !enemy.getDeadStatus() && !LevelManager.Ins.isHeroAttacking){
			enemy.startRound();
		}
	}
}

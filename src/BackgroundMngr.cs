/*
 * Runs the transition between levels. nextLevel advances Game.c_Level, then either shows the
 * game-complete image or fades a full-screen panel in. When the fade-in ends, play goes on to the
 * next level only if the base jump spell is activated; otherwise the level-transition menu takes
 * over. Reloading happens while the panel is opaque: counters are reset, spell data and the enemy
 * pool are rebuilt, and backgrounds are swapped. levelLoadEnd runs once the panel has faded back
 * out.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BackgroundMngr : MonoBehaviour {
	public static BackgroundMngr Ins;

	public List<GameObject> backgroundList;
	public CanvasGroup fadePanel;

	[Header("Background sprites Patchs")]
	public List<Sprite> patchListTop;
	public List<Sprite> patchListDown;
	public SpriteRenderer backPatchTop;
	public SpriteRenderer backPatchDown;

	private float fadeTime = 0.5f;

	void Awake(){
		Ins = this;
	}

	public void nextLevel(){
		// Level increase
		Game.c_Level++;
		// Past the last level, the level wraps back to Game.MIN_LEVEL, the game-complete image is
		// shown, and no fade starts.
		if (Game.c_Level > Game.MAX_LEVEL){
            Game.c_Level = Game.MIN_LEVEL;
            GameComplete_M.Ins.showGameCompleteImage();
        } else{
        	levelFadeIn();
        }
	}

	public void levelFadeIn(){
		TutorialManager.Ins.endSsTutorial();

		fadePanel.gameObject.SetActive(true);
		fadePanel.alpha = 0;
		fadePanel.DOFade(1f, fadeTime).OnComplete(onFadeInComplete);
	}

	public void onFadeInComplete(){
		if(SpellBaseJump.Ins.baseJumpActivated){
			levelFadeOut();
		}else{
			LevelProgression.Ins.callMenuFromLevelTrans();
		}
	}

	public void levelFadeOut(){
		hideAllElements();

		CardsManager.Ins.cleanCardSpeel();

		LevelManager.Ins.enemyCount = 0;

		UxManager.Ins.dangerLabelCounter = 0;

		LevelManager.Ins.setUpSpellData();
		EnemyPool.Ins.setPoolByLevel();
		CardsManager.Ins.cCard.flipCard();

		activateBackground();
		// Passes an index one below the one setUpRingImage() uses for the same base. For example,
		// c_Base 3 gives ring image 1 instead of 2.
		BaseManager.Ins.setUpRingImage(Game.c_Base - 1 -1);
		fadePanel.DOFade(0, fadeTime).OnComplete(levelLoadEnd);

		if(SSManager.Ins.isActive() || LevelManager.Ins.isDecreasingSS){
            LevelManager.Ins.timeSliderTween.Kill();
            LevelManager.Ins.cancelSS();
            SSManager.Ins.deactivateSS();
        }

        UxManager.Ins.resetLabels();
	}

	public void levelLoadEnd(){
		fadePanel.alpha = 0;
		fadePanel.gameObject.SetActive(false);

		UxManager.Ins.activateNewBaseLabel();
		SpellBaseJump.Ins.increaseCounter(Game.c_Level);
	}

	/// <summary>
	/// Every list is indexed by c_Level - 1, so level 1 uses entry 0 of each, and each list needs
	/// an entry for the current level.
	/// </summary>
	public void activateBackground(){
		backPatchTop.gameObject.SetActive(true);
		backPatchTop.sprite = patchListTop[Game.c_Level-1];
		backPatchDown.gameObject.SetActive(true);
		backPatchDown.sprite = patchListDown[Game.c_Level-1];
		backgroundList[Game.c_Level-1].SetActive(true);
	}

	public void hideAllElements(){
		backPatchTop.gameObject.SetActive(false);
		backPatchDown.gameObject.SetActive(false);
		for(int i = 0; i< backgroundList.Count; i++){
			backgroundList[i].SetActive(false);
		}
	}
}

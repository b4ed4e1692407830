using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// The run: each level's spell data from the hero sheet, the rounds against the monsters and the
/// boss, the spell time, score, round gold and hearts.
/// </summary>
public class LevelManager : MonoBehaviour {

	public static LevelManager Ins;

	[Header("Fighters")]
	public Hero CurrentHero;
	public Character currentEnemy;

	[Header("Spell")]
	public int[] mValidNodes;
	public List<List<int>> heroDataList;
	public int spellLines;
	/// <summary>
	/// Spell time from the sheet in ms; timeResult is the time given this round and timeToShow what
	/// is left of it.
	/// </summary>
	public int spellTime;
	public int timeResult;
	public float timeToShow;
	/// <summary>
	/// Ms taken off the spell time for each game completed in this session.
	/// </summary>
	public int decreasePercent;
	public Tweener timeSliderTween;
	public Image timeSlider;

	[Header("Run")]
	public int mScore;
	public int roundGold;
	/// <summary>
	/// Monsters left in the stage before the boss.
	/// </summary>
	public int enemyCount;
	public TextMeshProUGUI scoreText;

	[Header("Hearts")]
	public int initialLife = 2;
	public List<GameObject> heartList;

	[Header("Set particles")]
	public GameObject silverParticles;
	public GameObject goldParticles;

	[Header("Labels")]
	public TextMeshPro damageLabel;
	public GameObject loadingPanel;

	public bool blockDrawArea;
	public bool gameStarted;
	public bool isDecreasingSS;
	public bool isHeroAttacking;
	public bool isEnemyAttacking;

	private int setParticles;

	void Awake(){
		Ins = this;
	}

	void Update(){
		scoreText.SetText(mScore.ToString());
		timeSlider.fillAmount = timeResult > 0 ? timeToShow / timeResult : 0f;
	}

	public void showLoading(){
		loadingPanel.SetActive(true);
	}

	public void hideLoading(){
		loadingPanel.SetActive(false);
	}

	//-------------------------------------------------------
	//  Spell data
	//-------------------------------------------------------

	/// <summary>
	/// A new run: score, round gold and gems start over and the level's data is read.
	/// </summary>
	public void initSpellData(){
		resetRun();
		EnemyPool.Ins.setPoolByLevel();
		setUpSpellData();
	}

	/// <summary>
	/// Reads base, lines and time of the current level (rows 0 to 4 are levels 1 to 5).
	/// </summary>
	public void setUpSpellData(){
		List<int> data = heroDataList[Game.c_Level - 1];
		int baseValue = data[0];
		spellLines = data[1];
		spellTime = data[2];

		// From stage 4 the hard and insane heroes trace one line more and the easy one one less.
		if(Game.c_Level >= 4){
			if(Game.c_Hero == Game.H_MAGE || Game.c_Hero == Game.H_RACOON){
				spellLines += GeneralData.HARD_INSANE_LINE_MOD;
			}else if(Game.c_Hero == Game.H_WHITE_WITCH){
				spellLines += GeneralData.EASY_LINE_MOD;
			}
		}

		// Past the first level the ring is rebuilt by the new base label, so only the values change here.
		BaseManager.Ins.baseChanged = Game.c_Level > 1;
		BaseManager.Ins.setBase(baseValue - 3);
		Defence_M.Ins.setDefenceTime();
	}

	/// <summary>
	/// Picks the next spell: a path over distinct points of the ring, numbered from 1. The gesture
	/// tutorial's hand traces 1, 4, 2.
	/// </summary>
	public void setShapeToDraw(){
		if(TutorialManager.Ins.canShowGestureTuto()){
			mValidNodes = new int[]{1, 4, 2};
			return;
		}

		List<int> points = new List<int>();
		for(int i = 1; i <= Game.c_Base_value; i++){
			points.Add(i);
		}

		mValidNodes = new int[spellLines + 1];
		for(int i = 0; i < mValidNodes.Length; i++){
			int pick = Random.Range(0, points.Count);
			mValidNodes[i] = points[pick];
			points.RemoveAt(pick);
		}
	}

	public void checkTutorial(){
		if(SSManager.Ins.isActive()){
			if(TutorialManager.Ins.canShowSsTuto() && !TutorialManager.Ins.SsTutoState){
				TutorialManager.Ins.initSSTutorial();
			}
			return;
		}

		if(TutorialManager.Ins.canShowGestureTuto() && !TutorialManager.Ins.wasGestureTutoActive){
			blockDrawArea = true;
			TutorialManager.Ins.initGestureTutorial();
		}
	}

	//-------------------------------------------------------
	//  Rounds
	//-------------------------------------------------------

	/// <summary>
	/// The hero stands ready at the start of a stage: its monsters are counted.
	/// </summary>
	public void setUpLevel(){
		gameStarted = true;
		// A retry after the game was completed is back on level 1: its monsters, not the last stage's.
		EnemyPool.Ins.setPoolByLevel();
		// The run's first monster comes from the pool without callNextEnemy.
		for(int i = 0; i < EnemyPool.Ins.enList.Count; i++){
			EnemyPool.Ins.enList[i].reset();
		}
		setUpSpellData();
		enemyCount = GeneralData.MONSTERS_TO_KILL;
		LevelProgression.Ins.reset();
		BossManager.Ins.isBossActive = false;
		BossManager.Ins.isBossDefeated = false;
		Defence_M.Ins.reset();
		blockDrawArea = true;
		isHeroAttacking = false;
		isEnemyAttacking = false;
	}

	/// <summary>
	/// The monster stands before the hero: the ring takes a trace while the spell time runs.
	/// </summary>
	public void startRound(){
		if(!Game.isIngame()){
			return;
		}

		isHeroAttacking = false;
		isEnemyAttacking = false;

		// A boss may call a defence event instead of a spell.
		if(BossManager.Ins.isBossActive && Defence_M.Ins.checkForDefenceEvent()){
			blockDrawArea = true;
			Defence_M.Ins.startDefenceEvent();
			return;
		}

		blockDrawArea = false;
		RingMngr.Ins.setNormal();
		BaseManager.Ins.showSpellDots();

		// Soul strike and the gesture tutorial give all the time needed.
		if(SSManager.Ins.isActive() || TutorialManager.Ins.GestureTutoState){
			return;
		}

		decreasePercent = spellTime * GeneralData.DECREASE_TIME_MODIFIER / 100 * GameComplete_M.gameCompletedAmount;
		int time = spellTime + UpgradesMngr.Ins.getGesturePasiveValue() - decreasePercent;
		startSpellTime(Mathf.Max(time, 1000));
	}

	public void startSpellTime(float _time){
		timeResult = (int)_time;
		timeToShow = _time;
		timeSliderTween.Kill();
		timeSliderTween = DOTween.To(() => timeToShow, x => timeToShow = x, 0f, _time / 1000f).SetEase(Ease.Linear).OnComplete(timeOver);
	}

	/// <summary>
	/// The time ran out: the monster strikes, or a failed revive bar leaves the continue popup.
	/// </summary>
	public void timeOver(){
		blockDrawArea = true;
		RingMngr.Ins.setDark();
		BaseManager.Ins.hideSpellDots();

		if(Defence_M.Ins.isDefending){
			if(!Defence_M.Ins.isDefendingInBoss){
				CurrentHero.pauseAnimation();
				CurrentHero.callContinue();
				return;
			}
			Defence_M.Ins.onDefenceFail();
			Defence_M.Ins.blockDefenceCardFlip = false;
			// The card was wiped while defending: the spell of the next round is shown again.
			CardsManager.Ins.setCardSpeel(mValidNodes);
		}

		isEnemyAttacking = true;
		currentEnemy.startAttkAnim();
		CurrentHero.startHitAnim(currentEnemy.attkPower);
	}

	/// <summary>
	/// The spell was traced (or the hero came back): the hero strikes and the monster is hit.
	/// </summary>
	public void spellSucces(){
		if(!isDecreasingSS){
			timeSliderTween.Kill();
		}

		blockDrawArea = true;
		isHeroAttacking = true;
		RingMngr.Ins.flash();
		BaseManager.Ins.hideSpellDots();
		CardsManager.Ins.cleanCardSpeel();
		TutorialManager.Ins.checkTutoFinish();

		CurrentHero.startAttkAnim();
		currentEnemy.startHitAnim(1);
	}

	/// <summary>
	/// The tap bar was filled in time: the hero is saved and strikes back.
	/// </summary>
	public void defenceSucces(){
		timeSliderTween.Kill();
		Defence_M.Ins.onDefenceSuccess();
		Defence_M.Ins.isDefending = false;
		Defence_M.Ins.isDefendingInBoss = false;
		Defence_M.Ins.blockDefenceCardFlip = false;
		Defence_M.Ins.reset();
		CurrentHero.setIdle();
		spellSucces();
	}

	public void enemyDamaged(){
		mScore += Game.c_Level;
		BestScore.Ins.checkBestScoreUx();
	}

	public void showDamageLabel(int _dmg){
		Vector3 pos = currentEnemy.transform.position;
		pos.y += 1f;
		damageLabel.transform.position = pos;
		damageLabel.SetText("-" + _dmg);
		damageLabel.gameObject.SetActive(true);
		damageLabel.DOFade(1, 0);
		pos.y += 0.5f;
		damageLabel.transform.DOMove(pos, 0.5f);
		damageLabel.DOFade(0, 0.5f);
	}

	/// <summary>
	/// A kill pays score, gold and gems; the last monster calls the boss and the boss clears the stage.
	/// The other monsters are followed by the next one when their death ends (Character.revive).
	/// </summary>
	public void enemyKilled(){
		isHeroAttacking = false;
		mScore += currentEnemy.score;
		roundGold += getGoldDrop();
		GemsManager.Ins.increaseLevelGemsToGive();
		BestScore.Ins.checkBestScoreUx();

		if(BossManager.Ins.isBossActive){
			stageClear();
			return;
		}

		LevelProgression.Ins.enemyKilled();
		enemyCount--;
		if(enemyCount <= 0){
			UxManager.Ins.showDangerLabel();
		}
	}

	int getGoldDrop(){
		int rate = GeneralData.COIN_DROP_RATE + UpgradesMngr.Ins.getCoinsPasiveValue();
		if(CurrentHero.mStaffMngr.haveStaff(Game.STAFF_LUCK_VAL)){
			rate += GeneralData.STAFF_LUCK_MODIFIER;
		}

		if(Random.Range(0, 100) >= rate){
			return 0;
		}

		int gold = Random.Range(1, currentEnemy.maxGold + 1);
		if(IAP_M.Ins.haveDoubleCoins() || IAP_M.Ins.haveDoubleCoinsAndNoAds()){
			gold *= 2;
		}
		SoundFX.Ins.Play(SoundFX.Ins.goldCoin);
		return gold;
	}

	void stageClear(){
		BossManager.Ins.isBossActive = false;
		BossManager.Ins.isBossDefeated = true;
		enemyCount = 0;
		blockDrawArea = true;
		RingMngr.Ins.playVictoryState();
		// Past the last stage the hero's grave leads to the ending story.
		if(Game.c_Level == Game.MAX_LEVEL){
			StoryManager.Ins.showStoryLevel6 = true;
		}
		Analytics_M.Ins.reportStageClear();
		GooglePlay.Ins.unlockLevelClearAchievement();
		Invoke("nextLevel", 1.5f);
	}

	public void nextLevel(){
		// The fallen boss leaves the field, so the card flip of the level change draws no spell for it.
		currentEnemy.reset();
		currentEnemy.gameObject.SetActive(false);
		BackgroundMngr.Ins.nextLevel();
	}

	public void callNextEnemy(){
		currentEnemy = EnemyPool.Ins.getEnemy();
		// A stage's last monster falls with no revive, so a pooled monster comes in alive and whole.
		currentEnemy.reset();
		currentEnemy.moveToFight();
		CardsManager.Ins.cCard.flipCard();
	}

	/// <summary>
	/// The new stage's ring is built: its monsters start coming.
	/// </summary>
	public void getPooledEnemy(){
		enemyCount = GeneralData.MONSTERS_TO_KILL;
		BossManager.Ins.isBossDefeated = false;
		Defence_M.Ins.reset();
		callNextEnemy();
	}

	/// <summary>
	/// The hero lost a heart; Hero.showGrave spends it when the hit ends and starts the next round.
	/// </summary>
	public void decreaseLife(){
		SoundFX.Ins.Play(SoundFX.Ins.heartDropSnd);
		heartList[CurrentHero.life - 1].SetActive(false);
		currentEnemy.mAnimator.Play("Idle");
	}

	public void cancelSS(){
		isDecreasingSS = false;
		timeSliderTween.Kill();
	}

	//-------------------------------------------------------
	//  Sets
	//-------------------------------------------------------

	/// <summary>
	/// A full gold set adds two hearts to the hero's own, a full silver set one.
	/// </summary>
	public void checkSetForHearts(){
		CurrentHero.life = initialLife;
		if(CurrentHero.mSetAdmin.haveFullGold()){
			CurrentHero.life += 2;
		}else if(CurrentHero.mSetAdmin.haveFullSilver()){
			CurrentHero.life += 1;
		}

		for(int i = 0; i < heartList.Count; i++){
			heartList[i].SetActive(i < CurrentHero.life);
		}
	}

	public void hideHearts(){
		for(int i = 0; i < heartList.Count; i++){
			heartList[i].SetActive(false);
		}
	}

	public void checkSetForParticles(){
		setParticles = 0;
		if(CurrentHero.mSetAdmin.haveFullGold()){
			setParticles = 2;
		}else if(CurrentHero.mSetAdmin.haveFullSilver()){
			setParticles = 1;
		}
		showSetParticles();
	}

	public void showSetParticles(){
		silverParticles.SetActive(setParticles == 1);
		goldParticles.SetActive(setParticles == 2);
	}

	public void hideSetParticles(){
		silverParticles.SetActive(false);
		goldParticles.SetActive(false);
	}

	//-------------------------------------------------------
	//  Reset
	//-------------------------------------------------------

	/// <summary>
	/// Stops what the run left going, before a retry or the way back to the menu. A retry after the
	/// game was completed keeps the run's score, gold and gems.
	/// </summary>
	public void reset(){
		CancelInvoke();
		timeSliderTween.Kill();
		blockDrawArea = true;
		isHeroAttacking = false;
		isEnemyAttacking = false;

		if(currentEnemy){
			currentEnemy.reset();
			currentEnemy.gameObject.SetActive(false);
		}
		SSManager.Ins.deactivateSS();
		isDecreasingSS = false;

		BossManager.Ins.isBossActive = false;
		Defence_M.Ins.isDefending = false;
		Defence_M.Ins.isDefendingInBoss = false;
		Defence_M.Ins.blockDefenceCardFlip = false;
		Defence_M.Ins.reset();
		UxManager.Ins.resetLabels();
		UxManager.Ins.dangerLabelCounter = 0;
		CardsManager.Ins.cleanCardSpeel();
		BaseManager.Ins.hideSpellDots();
		RingMngr.Ins.setNormal();

		if(!GameComplete_M.gameCompletedRetry){
			resetRun();
		}
	}

	void resetRun(){
		mScore = 0;
		roundGold = GeneralData.INITIAL_ROUND_GOLD;
		GemsManager.Ins.reset();
		Continue.Ins.continuesCount = 0;
		BestScore.Ins.bestScoreShowed = false;
		UpgradesMngr.Ins.reset();
		Game.AD_LEVEL_BASE_4 = false;
		Game.AD_LEVEL_BASE_5 = false;
		Game.AD_LEVEL_BASE_6 = false;
		Game.AD_LEVEL_BASE_7 = false;
		Game.AD_LEVEL_BASE_8 = false;
	}
}

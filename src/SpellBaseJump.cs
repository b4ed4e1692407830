using UnityEngine;
using TMPro;

/// <summary>
/// The main menu banner that starts a run on a later stage: each hero's arrivals at stages 2 to 5
/// are counted, and a stage reached GeneralData.BASE_JUMP_UNLOCK times is offered for a video.
/// </summary>
public class SpellBaseJump : MonoBehaviour {

	public static SpellBaseJump Ins;

	[Header("Banner")]
	public GameObject banner;
	public TextMeshProUGUI startLabel;
	public TextMeshProUGUI baseLabel;

	public bool baseJumpActivated;

	private int jumpLevel;

	void Awake(){
		Ins = this;
	}

	string getCounterKey(int _level){
		switch(_level){
			case 2: return Game.getHeroId() + DataManager.STAGE_JUMP_2;
			case 3: return Game.getHeroId() + DataManager.STAGE_JUMP_3;
			case 4: return Game.getHeroId() + DataManager.STAGE_JUMP_4;
		}
		return Game.getHeroId() + DataManager.STAGE_JUMP_5;
	}

	public void increaseCounter(int _level){
		string key = getCounterKey(_level);
		DataManager.Ins.saveIntValue(key, DataManager.Ins.getIntValue(key) + 1);
		GooglePlay.Ins.SaveData();
	}

	/// <summary>
	/// Shows the furthest stage the current hero has unlocked, or hides the banner.
	/// </summary>
	public void setBannerType(){
		jumpLevel = 0;
		for(int level = Game.MAX_LEVEL; level > Game.MIN_LEVEL; level--){
			if(DataManager.Ins.getIntValue(getCounterKey(level)) >= GeneralData.BASE_JUMP_UNLOCK){
				jumpLevel = level;
				break;
			}
		}

		if(jumpLevel == 0){
			hideBanner();
			return;
		}

		switch(jumpLevel){
			case 2: startLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.START_ON_2)); baseLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.BASE_JUMP_5)); break;
			case 3: startLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.START_ON_3)); baseLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.BASE_JUMP_6)); break;
			case 4: startLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.START_ON_4)); baseLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.BASE_JUMP_7)); break;
			case 5: startLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.START_ON_5)); baseLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.BASE_JUMP_8)); break;
		}
		banner.SetActive(true);
	}

	public void hideBanner(){
		banner.SetActive(false);
	}

	public void onBannerClick(){
		SoundFX.Ins.PlayGuiSnd();
		UnityAds_M.Ins.ShowRewardedAd(UnityAds_M.AD_STAGE_JUMP);
	}

	/// <summary>
	/// The video's reward: the run starts on the offered stage.
	/// </summary>
	public void onClickWait(){
		baseJumpActivated = true;
		Game.c_Level = jumpLevel;
		EnemyPool.Ins.generateEnemies();
		MainMenuManager.Ins.loadGame();
	}
}

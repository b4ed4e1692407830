/*
 * Sends Unity Analytics custom events named by the static keys below: one for clearing the current
 * stage, and one each for opening the story and the unlockables. Ins is assigned in Awake.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class Analytics_M : MonoBehaviour {
	public static Analytics_M Ins;

	void Awake(){
		Ins = this;
	}

	// keys

	public static string KEY_STAGE_1_CLEAR = "Stage1Clear";
	public static string KEY_STAGE_2_CLEAR = "Stage2Clear";
	public static string KEY_STAGE_3_CLEAR = "Stage3Clear";
	public static string KEY_STAGE_4_CLEAR = "Stage4Clear";
	public static string KEY_STORY_SELECT = "StorySelect";
	public static string KEY_UNLOCKABLES_SELECT = "UnlockablesSelect";


	/// <summary>
	/// Picks the event from Game.c_Level. Levels 1 to 4 each map to their own key, and any other
	/// level value sends no event.
	/// </summary>
	public void reportStageClear(){
		switch (Game.c_Level){
            case 1: Analytics.CustomEvent(KEY_STAGE_1_CLEAR);     break;
            case 2: Analytics.CustomEvent(KEY_STAGE_2_CLEAR);     break;
            case 3: Analytics.CustomEvent(KEY_STAGE_3_CLEAR);     break;
            case 4: Analytics.CustomEvent(KEY_STAGE_4_CLEAR);     break;
        }
	}

	public void reportStorySelect(){
		Analytics.CustomEvent(KEY_STORY_SELECT);
	}

	public void reportUnlockablesSelect(){
		Analytics.CustomEvent(KEY_UNLOCKABLES_SELECT);
	}

}

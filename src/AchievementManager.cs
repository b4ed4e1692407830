/*
 * Holds the identifier strings used for achievements and the leaderboard as public static fields,
 * plus a static Ins reference that Awake points at the latest instance. The identifiers are plain
 * strings readable without an instance, while Ins is set only once this component has awakened.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {
	public static AchievementManager Ins;

	void Awake(){
		Ins = this;
	}


	public static string KEY_LEVEL_CLEAR_1 = "YOUR_ACHIEVEMENT_ID_LEVEL_CLEAR_1";
	public static string KEY_LEVEL_CLEAR_2 = "YOUR_ACHIEVEMENT_ID_LEVEL_CLEAR_2";
	public static string KEY_LEVEL_CLEAR_3 = "YOUR_ACHIEVEMENT_ID_LEVEL_CLEAR_3";
	public static string KEY_LEVEL_CLEAR_4 = "YOUR_ACHIEVEMENT_ID_LEVEL_CLEAR_4";
	public static string KEY_STORY_READ = "YOUR_ACHIEVEMENT_ID_STORY_READ";
	public static string KEY_FULL_SILVER = "YOUR_ACHIEVEMENT_ID_FULL_SILVER";
	public static string KEY_FULL_GOLD = "YOUR_ACHIEVEMENT_ID_FULL_GOLD";
	public static string KEY_UNLOCK_RACOON = "YOUR_ACHIEVEMENT_ID_UNLOCK_RACOON";
	public static string KEY_UNLOCK_MAGE = "YOUR_ACHIEVEMENT_ID_UNLOCK_MAGE";
	public static string KEY_UNLOCK_WITCH = "YOUR_ACHIEVEMENT_ID_UNLOCK_WITCH";

	public static string KEY_LEADERBOARDS = "YOUR_LEADERBOARD_ID";
}

using UnityEngine;

public class BestScore : MonoBehaviour {

	public static BestScore Ins;
	public bool bestScoreShowed;

	void Awake() {
		Ins = this;
	}

	void Update() {
		
	}

	/// <summary>
	/// Saves only when the current score beats the stored one, so a score equal to the best score
	/// does nothing; the key reads as 0 when it has never been set.
	/// </summary>
	public void checkBestScore () {

		int iBestScore = PlayerPrefs.GetInt (DataManager.Ins.bestScoreKey);
		int iCurScore = LevelManager.Ins.mScore;

		if (iCurScore > iBestScore) {
			
			// Set and save game data
			GooglePlay.Ins.reportBestScore (iCurScore);
			PlayerPrefs.SetInt (DataManager.Ins.bestScoreKey, iCurScore);
			GooglePlay.Ins.SaveData ();

		}
		
	}



	/// <summary>
	/// Shows the best-score label at most once per run, and only after a first game has been played
	/// and a best score above zero exists.
	/// </summary>
	public void checkBestScoreUx () {

		// No need to execute
		if (bestScoreShowed) { return; }

		// If score is 0, return.
		if (PlayerPrefs.GetInt (DataManager.Ins.bestScoreKey) <= 0) { return; }


		// If haven't played once yet
		if (DataManager.Ins.getIntValue(DataManager.Ins.playedOnce) != 1) { return; }

		
		// If player reaches last score, show animation
		if (LevelManager.Ins.mScore > PlayerPrefs.GetInt (DataManager.Ins.bestScoreKey)) {
			bestScoreShowed = true;

			UxManager.Ins.activateBestScoreLabel ();
		}
		
	}


	

}

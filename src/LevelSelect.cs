/*
 * Loads the game scene named by Game.S_GAME when play is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour {

	void Start()
	{
	}

	void Update()
	{
	}

	public void play()
	{
		SceneManager.LoadScene(Game.S_GAME);
	}
}

/*
 * Pauses and resumes play by setting the shared Game.state, freezing or restoring Time.timeScale,
 * toggling the pause canvas and lowering or restoring the music volume. Escape and the app going
 * to the background both pause only while in game, with time running and neither the result menu
 * nor the continue menu shown. The exit button opens a native dialog with localized labels, and a
 * Yes answer leads to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class PauseManager : MonoBehaviour
{
	public static PauseManager Ins;

	public GameObject pauseCanvas;
	public GameObject gameOverCanvas;
	public Text timeLabel;

	private float time = 0.0f;

	public bool isGamePaused = false;

	void Awake()
	{
		Ins = this;
	}
	
	void Update()
	{
		if ( isGamePaused == true ) return;

		// A timeScale of zero means play is already frozen, so Escape does nothing then.
		if ( Input.GetKeyDown( KeyCode.Escape ) && Game.isIngame() == true && Time.timeScale != 0.0f && ResultScreen.Ins.resultMenu.activeInHierarchy == false && Continue.Ins.continueMenu.activeInHierarchy == false ) {
			pauseGame();
		}
	}

	public void onExitClick()
	{
		showAndroidExitDialog();
	}

	//pasar al menu principal desde pausa
	public void gotoMainMenuFromPause()
	{
		UnityAds_M.Ins.goingToMainMenuActivated = true;
		
		//Enviar al menu
		Game.state = Game.S_PAUSE;
		MainMenuManager.Ins.fadeToMainMenu();
	}

	//usada cuando se Pausa el juego
	public void pauseGame()
	{
		Game.state = Game.S_PAUSE;

		MainMenuManager.Ins.setGemLabel();
		MainMenuManager.Ins.showGems();
		
		CardsManager.Ins.cleanCardSpeel();
		SettingsGame.Ins.refreshToggles();
		
		SoundFX.Ins.PlayGuiSnd();
		isGamePaused = true;
		Time.timeScale = 0.0f;
		pauseCanvas.SetActive( true );
		LevelProgression.Ins.callMenuFromPause();
		
		MusicManager.Ins.setVolume( 0.2f );	
	}
	
	//Usada Cuando se despauza el juego
	public void continueGame()
	{	
		Game.state = Game.S_INGAME;
		// setCardSpeel is given the level's mValidNodes, pairing with the cleanCardSpeel call made
		// in pauseGame.
		CardsManager.Ins.setCardSpeel( LevelManager.Ins.mValidNodes );
		
		SoundFX.Ins.PlayGuiSnd();
		isGamePaused = false;
		Time.timeScale = 1.0f;
		pauseCanvas.SetActive( false );
		LevelProgression.Ins.closeMenuFromPause();
		
		MusicManager.Ins.setVolume( 1.0f );
	}

	public void resetGame()
	{
		// Resuming first matters because Time.timeScale keeps its value across a scene load, so
		// scene 0 would otherwise start frozen.
		continueGame();
		SceneManager.LoadScene( 0 );
	}

	public void retryGame()
	{
		SoundFX.Ins.PlayGuiSnd();
		continueGame();
		
		SceneManager.LoadScene( 0 );
	}

	public void gameOver()
	{
		Game.state = Game.S_PAUSE;
		
		isGamePaused = true;
		Time.timeScale = 0.0f;
		gameOverCanvas.SetActive( true );
	}

	void OnApplicationPause( bool pauseStatus )
	{
		if ( pauseStatus == true && Game.isIngame() == true && Time.timeScale != 0.0f && ResultScreen.Ins.resultMenu.activeInHierarchy == false && Continue.Ins.continueMenu.activeInHierarchy == false ) {
			pauseGame();
		}
	}

	public void showAndroidExitDialog()
	{
		string title = LocalizationManager.Ins.GetLocalizedValue( LocKeys.LEAVE );
		string yesTxt = LocalizationManager.Ins.GetLocalizedValue( LocKeys.YES );
		string noTxt = LocalizationManager.Ins.GetLocalizedValue( LocKeys.NO );

		// The buttons carry the localized Yes and No texts, and MultipleButtonsAlertClosed
		// receives the pressed button's text rather than an index.
		NPBinding.UI.ShowAlertDialogWithMultipleButtons( string.Empty, title, new string [2] { yesTxt, noTxt }, MultipleButtonsAlertClosed );
	}

	private void MultipleButtonsAlertClosed( string _buttonPressed )
	{
		string yesTxt = LocalizationManager.Ins.GetLocalizedValue( LocKeys.YES );

		// The answer is recognized by comparing it with the Yes text fetched again, so both
		// lookups must return the same string.
		if ( _buttonPressed == yesTxt ) {
			gotoMainMenuFromPause();	
		}
	}
}

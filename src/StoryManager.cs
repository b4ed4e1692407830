/*
 * Plays two slide sequences in a story menu: an opening run of four slides that ends by opening
 * the level map, and a closing run of five slides that ends on the result screen. Each slide fades
 * the canvas group in, and once the fade-in completes the player may tap. The tap fades the group
 * out, and the fade-out's completion starts the next slide. storyPart records which run is active
 * so a skip jumps to the right ending. While the menu is open, a repeating invoke blinks the skip
 * text.
 */
using renbelix.extensions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class StoryManager : MonoBehaviour
{
    public static StoryManager Ins;

    /// <summary>
    /// True from showStoryMenu until hideStoryMenu.
    /// </summary>
    public bool isStoryActive = false;
	/// <summary>
	/// Set when the opening run starts and cleared only in storyEnd.
	/// </summary>
	public bool WasActive = false;

	public bool showStoryLevel6 = false;
	
    [Header( "Elements" )]
    public GameObject storyMenu;
    public CanvasGroup canvasGroup;
    public Image storyImg;
    public TMPro.TextMeshProUGUI textUp;
    public TMPro.TextMeshProUGUI textDown;
    public TMPro.TextMeshProUGUI skipLabel;
    
    
    [Header( "Story Images" )]
    public Sprite storyImage1;
    public Sprite storyImage2;
    public Sprite storyImage3;
    public Sprite storyImage4;
    public Sprite storyImage5;
    public Sprite storyImage6;
    public Sprite storyImage7;
    public Sprite storyImage8;
    public Sprite storyImage9;

    /// <summary>
    /// Each slide spends 1.8 s fading in and 1.8 s fading out, so at least 3.6 s plus the wait for
    /// a tap.
    /// </summary>
    private float fadeTime = 1.8f;

    private Tweener canvasGroupTweener = null;
    /// <summary>
    /// Set for each slide by startStory and passed to the fade-out's OnComplete in loadNext.
    /// </summary>
    private TweenCallback nextFunction;

    private string NO_TEXT = string.Empty;
    /// <summary>
    /// 0 when no story is showing, 1 during the opening run and 2 during the closing run.
    /// </summary>
    private int storyPart = 0;
    
    public GameObject skipText;
    private bool isSkipTextOn = true;
    private float skipBlinkTime = 0.5f;

    /// <summary>
    /// Becomes true only after a fade-in completes and is cleared again in loadNext, so taps made
    /// during fades are ignored.
    /// </summary>
    private bool canSkip = false; 

    void Start()
    {
    }

    void Awake()
    {
        Ins = this;
    }

    public void skipStory()
    {
        SoundFX.Ins.PlayGuiSnd();    
        // A running fade is stopped, so its OnComplete cannot turn the page or end the story again.
        canvasGroupTweener.Kill( false );

        // Part 1 jumps to the map and part 2 to the result screen; with part 0 the click only
        // stops the fade.
        if ( storyPart == 1 ) {
            loadGame();
        } else if ( storyPart == 2 ) {
            storyEnd();
        }
    }

    //seteando los valores estaticos al menu de Historia
    public void setStoryElements( Sprite _sprite, string _txtUp, string _txtDown )
    {      	
        storyImg.gameObject.SetActive( true ); 
        storyImg.sprite = _sprite;
        textUp.SetText( _txtUp );
        textDown.SetText( _txtDown );
    }

    public void showStoryMenu()
    {        
        int vLanguIter = DataManager.Ins.getIntValue( DataManager.KEY_LANG_ITER );

        if ( vLanguIter == Game.LANG_KOREAN ) {
            //Los ponemos en falso para que no de error de anchos
            textDown.enableWordWrapping = false;
            textUp.enableWordWrapping = false;   
        } else {
            textDown.enableWordWrapping = true;
            textUp.enableWordWrapping = true;
        }

        storyImg.gameObject.SetActive( false );

        // Toggles the skip text now and then every skipBlinkTime seconds until hideStoryMenu
        // cancels it.
        InvokeRepeating( "skipBlink", 0.0f, skipBlinkTime );

        isStoryActive = true;
        storyMenu.SetActive( true );

        skipLabel.text = LocalizationManager.Ins.GetLocalizedValue( LocKeys.SKIP ); 
    }

    public void hideStoryMenu()
    {
        CancelInvoke( "skipBlink" );
        storyImg.gameObject.SetActive( false );

        storyPart = 0;

        isStoryActive = false;
        storyMenu.SetActive( false );
    }
  
    //Inicio de Historia Nivel 0
    public void initStoryA()
    {
        storyPart = 1;
		WasActive = true;
		
		About.Ins.hideAbout();
        showStoryMenu();

        // The first slide starts 0.3 s after the menu opens and is called by name, so the method
        // must keep the name startStoryA.
        Invoke( "startStoryA", 0.3f );
        Analytics_M.Ins.reportStorySelect();
    }

    public void startStoryA()
    {
        setStoryElements( null, string.Empty, string.Empty );
        startStory1();
    }

    //Cargar el mapa
    public void loadGame()
    {
        hideStoryMenu();
        LevelProgression.Ins.callMenu();
    }

    //Fin de Story
    public void storyEnd()
    {
		GooglePlay.Ins.unlockAchievement( AchievementManager.KEY_STORY_READ );

		WasActive = false;
		showStoryLevel6 = false;
		hideStoryMenu();
		ResultScreen.Ins.showResultScreen( "Defeat" );
    }

    public void waitToLoadNext()
    {
        // Unlike onNextClick, this moves on after 2.5 s without checking canSkip.
        Invoke( "loadNext", 2.5f );
    }

    public void canDoNext()
    {
        canSkip = true;
    }

    public void onNextClick()
    {
        if ( canSkip == false ) return;
        SoundFX.Ins.PlayGuiSnd();

        // Any running fade is killed and the alpha is snapped to 1 with a zero-length fade, so the
        // fade-out below starts from fully visible.
        canvasGroupTweener.Kill( false ); 
        canvasGroupTweener = canvasGroup.DOFade( 1.0f, 0.0f );

        loadNext();
    }

    public void loadNext()
    {
        canSkip = false;
        // Clearing canSkip keeps taps made during the fade-out from starting another one; the
        // callback stored by startStory runs when the alpha reaches 0.
        canvasGroupTweener = canvasGroup.DOFade( 0.0f, fadeTime ).OnComplete( nextFunction );
    }

    public void startStory( Sprite _sprite, string _txtUp, string _txtDown, TweenCallback _nextFunc )
    {        
        setStoryElements( _sprite, _txtUp, _txtDown );       
        nextFunction = _nextFunc;

        // The fade-in's completion calls canDoNext, so a slide accepts a tap only once it is fully
        // shown.
        canvasGroupTweener = canvasGroup.DOFade( 1.0f, fadeTime ).OnComplete( canDoNext );
    }

    //Levels del Story

    public void startStory1()
    {        
        startStory( storyImage1, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_1_A ), LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_1_B ), startStory2 ); 
    }

    public void startStory2()
    {
        startStory( storyImage2, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_2 ), NO_TEXT, startStory3 );
    }
    
    public void startStory3()
    {
        startStory( storyImage3, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_3_A ), LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_3_B ), startStory4 );
    }

    public void startStory4()
    {
        // The last opening slide hands over to loadGame, which closes the menu and opens the map.
        startStory( storyImage4, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_4_A ), LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_4_B ), loadGame );
    }  

    //Final de story 

    public void startStoryBase6()
    {
        storyPart = 2;
        setStoryElements( null, string.Empty, string.Empty );
        showStoryMenu();
        Invoke( "startStory5Delay", 0.3f );
    }

    public void startStory5Delay()
    {
        startStory5();
    }

    public void startStory5()
    {
        startStory( storyImage5, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_5 ), NO_TEXT, startStory6 );
    }

    public void startStory6()
    {
        startStory( storyImage6, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_6 ), NO_TEXT, startStory7 );
    }

    public void startStory7()
    {
        startStory( storyImage7, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_7 ), NO_TEXT, startStory8 );
    }

    public void startStory8()
    {
        startStory( storyImage8, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_8 ), NO_TEXT, startStory9 );
    }

    public void startStory9()
    {
        startStory( storyImage9, LocalizationManager.Ins.GetLocalizedValue( LocKeys.STORY_DIALOG_9 ), NO_TEXT, storyEnd );
    }

    public void skipBlink()
    {
        if ( isSkipTextOn == true ) {
            isSkipTextOn = false;
            skipText.SetActive( false );
        } else {
            isSkipTextOn = true;
            skipText.SetActive( true );
        }
    }

}

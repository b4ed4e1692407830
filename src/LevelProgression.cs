/*
 * Stage preview popup that shows the stage title, hero, background, boss and enemy roster, then
 * leads into gameplay or the upgrades menu. callMenu and its level-transition and game-end
 * variants reset the kill marks, fill the images from Game.c_Level and Game.c_Hero, and fade the
 * canvas in. The open-from flags set afterward decide where fadeOutMenu goes on the play click.
 * callMenuFromPause opens it as a read-only view: there is no fade and no enemy generation, and
 * the play button is hidden and ignores clicks. enemyKilled crosses off roster slots using the
 * 1-based EnIter counter.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelProgression : MonoBehaviour {
    public static LevelProgression Ins;


    [Header("Menu")]
    public GameObject menu;
    public CanvasGroup canvasMenu;
    public TextMeshProUGUI levelTitle;


    [Header("Mage Images")]
    public Image mageImg;
    public List<Sprite> mageImgList;


    [Header("Background Images")]
    public Image backgndImg;
    public List<Sprite> backgndImgList;


    [Header("Boss Images")]
    public Image bossImg;
    public List<Sprite> bossImgList;


    [Header("Enemies")]
    public Sprite markSprite;
    public List<Image> enImgList; //Enemy image list
    /// <summary>
    /// Parallel to enImgList by index; reset reads enImgList_mark[i] for every enImgList index, so
    /// this list must be at least as long.
    /// </summary>
    public List<Image> enImgList_mark;


    [Header("Enemies by level")]
    public List<Sprite> enImgList_L1;
    public List<Sprite> enImgList_L2;
    public List<Sprite> enImgList_L3;
    public List<Sprite> enImgList_L4;
    public List<Sprite> enImgList_L5;
    /// <summary>
    /// 1-based count of enemies defeated; enemyKilled uses enIter - 1 as the slot index, so it must
    /// be at least 1 when that runs, and reset sets it back to 0.
    /// </summary>
    int enIter;


    [Header("Play Button")]
    public UnityEngine.UI.Image playButtonImg;
    /// <summary>
    /// Unused; the blink below relies only on lastHitTime and hitTime.
    /// </summary>
    bool isHitted;
    bool playButtonImgOn = true;
    float lastHitTime;
    /// <summary>
    /// Blink half-period in seconds: with 0.25 the play button image turns on or off four times per
    /// second.
    /// </summary>
    float hitTime = 0.25f;
    /// <summary>
    /// All three flags are cleared by reset; the level-transition and game-end flags are set after
    /// callMenu returns, and fadeOutMenu reads them on the later play click.
    /// </summary>
    public bool openFromMainMenu;
    public bool openFromLevelTrans;
    public bool openFromGameEnd;





    void Awake(){
        Ins = this;
    }


    void Start () {
        // Seeds the blink timer so the first toggle happens hitTime after start.
        lastHitTime = Time.time;
    }
	
	// Update is called once per frame
	void Update () {
        if(!menu.activeInHierarchy){
            return;
        }

        // When opened from pause, the play button stays hidden and does not blink.
        if(openFromMainMenu){
            playButtonImg.enabled = false;
            return;
        }

        // Example: at Time.time 10.0 with lastHitTime 9.74, 10.0 > 9.99, so the image flips and
        // the timer restarts from 10.0.
        if (Time.time > lastHitTime + hitTime){
            playButtonImgOn = !playButtonImgOn;
            playButtonImg.enabled = playButtonImgOn;
            lastHitTime = Time.time;
        }
	}


    public int EnIter{
        set{
            enIter = value;
        }
        get{
            return enIter;
        }
    }


    public void reset(){
        openFromMainMenu = false;
        openFromLevelTrans = false;
        openFromGameEnd = false;
        enIter = 0;
        // Restores every roster slot to its enemy image with the kill mark hidden.
        for(int i = 0; i < enImgList.Count; i++){
            enImgList_mark[i].enabled = false;
            enImgList[i].enabled = true;
        }
    }
   

    public void setUpPopup(){
        //Setup title
        levelTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.STAGE) + " " + Game.c_Level;

        //Enemies
        setUpEnemies();

        //Mage
        setUpMage();

        //Background
        setUpBackground();
    }


    //SETUP MAGE -----
    public void setUpMage(){
        // Hero and level numbers are 1-based, so hero 1 maps to index 0; each list needs one
        // sprite per hero or level.
        mageImg.overrideSprite = mageImgList[Game.c_Hero - 1];
    }


    //SETUP BACKGROUND -----
    public void setUpBackground(){
        backgndImg.overrideSprite = backgndImgList[Game.c_Level - 1];
        bossImg.overrideSprite = bossImgList[Game.c_Level - 1];
    }


    //SETUP ENEMIES -----
    public void setUpEnemies(){
        if(openFromMainMenu){
            return;
        }
        // Fills EnemyPool.levelEnemiesList, whose entries are used below as indices into this
        // level's sprite list.
        EnemyPool.Ins.generateEnemies();

        List<Sprite> _currLevelSpriteList = enImgList_L1;
        // Levels outside 1 to 5 keep the default L1 list.
        switch(Game.c_Level){
            case 1: _currLevelSpriteList = enImgList_L1; break;
            case 2: _currLevelSpriteList = enImgList_L2; break;
            case 3: _currLevelSpriteList = enImgList_L3; break;
            case 4: _currLevelSpriteList = enImgList_L4; break;
            case 5: _currLevelSpriteList = enImgList_L5; break;
        }

        // There is one image slot per generated enemy, so enImgList needs at least as many slots.
        // Example: levelEnemiesList [2, 0] on level 3 sets slot 0 to enImgList_L3[2] and slot 1 to
        // enImgList_L3[0].
        for(int i = 0; i < EnemyPool.Ins.levelEnemiesList.Count; i++){
            enImgList[i].overrideSprite = _currLevelSpriteList[EnemyPool.Ins.levelEnemiesList[i]];
        }
    }
    public void enemyKilled(){
        // Example: with EnIter 3, slot 2 gets its mark shown and its enemy image hidden.
        Image _mark = enImgList_mark[enIter - 1];
        _mark.enabled = true;
        Image _enImg = enImgList[enIter - 1];
        _enImg.enabled = false;
    }


    //SHOW MENU
    public void callMenu(){
        Game.state = Game.S_MENUS;
        MainMenuManager.Ins.showGems();
        // reset runs before setUpPopup so openFromMainMenu is already false and setUpEnemies does
        // not return early.
        reset();
        menu.SetActive(true);
        setUpPopup();
        fadeInMenu();
    }
    public void callMenuFromPause(){
        Game.state = Game.S_MENUS;
        openFromMainMenu = true;
        menu.SetActive(true);
        // Shown at full alpha without a fade; reset is not called here, so earlier marks and flags
        // are kept.
        canvasMenu.alpha = 1;
        setUpPopup();
    }
    public void callMenuFromLevelTrans(){
        callMenu();
        // Set after callMenu because callMenu's reset clears this flag.
        openFromLevelTrans = true;
    }
    public void callMenuFromGameEnd(){
        callMenu();
        openFromGameEnd = true;
    }


    //HIDE MENU
    public void closeMenuFromPause(){
        menu.SetActive(false);
        canvasMenu.alpha = 0;
    }


    //FADE
    public void fadeInMenu(){
        canvasMenu.alpha = 0;
        canvasMenu.DOFade(1, 0.5f);
    }


    public void fadeOutMenu(){
        // The game-end path skips the canvas fade and hands off to the main menu's retry fade; the
        // other two paths fade out over 0.5 s and then close the menu.
        if (openFromGameEnd) {
            MainMenuManager.Ins.fadePanel.alpha = 0;
            MainMenuManager.Ins.fadeToRetry();
        }
        else if (openFromLevelTrans) {
            canvasMenu.DOFade(0, 0.5f).OnComplete(showUpgradesMenu);
        } else {
            canvasMenu.DOFade(0, 0.5f).OnComplete(loadGame);
        }
    }


    public void onPlayClick() {
        if (openFromMainMenu) {
            return;
        }

        // Ignores clicks until the fade-in reaches full alpha, and also while a fade-out is
        // lowering it.
        if (canvasMenu.alpha != 1) {
            return;
        }

        fadeOutMenu();
    }


    public void loadGame(){
        menu.SetActive(false);
        MainMenuManager.Ins.loadGame();
    }


    public void showUpgradesMenu(){
        menu.SetActive(false);
        UpgradesMngr.Ins.showUpgradesMenu();
    }


    public void loadGameFromComplete() {
        MainMenuManager.Ins.fadePanel.alpha = 0;
        MainMenuManager.Ins.fadeToRetry();
    }
}

/*
 * End-of-run result screen that shows the score, best score and gems earned, then slides the panel
 * in. After the slide it runs the interstitial ad, a gem count-up and a random roll for a reward
 * chest. It also offers retry, main menu, screenshot sharing and an invite; the share and invite
 * rewards each pay once per screen. Sharing captures the screen with the watermark shown and the
 * menu hidden, and doShare restores both. The share reward is paid when the app resumes from pause
 * while shareStarted is set.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class ResultScreen : MonoBehaviour {
    public static ResultScreen Ins;

    [Header("Menu")]
    public GameObject resultMenu;
    public GameObject blackPanel;
    public Image fadePanel;
    public CanvasGroup menuCanvasGroup;


    [Header("Back Button")]
    public GameObject backButton;


    [Header("Elements")]
    public TextMeshProUGUI scoreNum;
    public TextMeshProUGUI bestNum;
    public TextMeshProUGUI levelGems;
    public Transform mTrans;
    public Transform endPos;


    [Header("Chest Elements")]
    public GameObject chestMenu;
    public GameObject chestObj;
    [HideInInspector]public bool isOnChestMenu;
    /// <summary>
    /// Panel start position captured in Awake; showResultScreen moves the panel back here before
    /// each slide to endPos.
    /// </summary>
    Vector3 initPos;
    Texture2D screenTexture;
    /// <summary>
    /// Gold value tweened during the count-up; updateGold pushes it to the label on each tween
    /// step.
    /// </summary>
    int mOldGold;

    public bool shareStarted;
    public bool shareCoinsGiven;
    public bool inviteCoinsGiven;


    [Header("Share Buttons")]
    public CustomButton facebookBttn;
    public CustomButton twitterBttn;
    public CustomButton shareBttn;
    public Image shareBttnImg;
    public Sprite iosShareImgA;
    public Sprite iosShareImgB;
    public RectTransform shareArea;


    /// <summary>
    /// Share targets stored in c_shareType between the share click and doShare; the values only
    /// need to differ.
    /// </summary>
    int facebookType = 1;
    int twitterType = 2;
    int shareType = 3;
    [Header("Share types")]
    int c_shareType;


    [Header("Water Mark")]
    public GameObject waterMark;
    private Texture2D ScreenshootTexture;

    public CustomButton leaderBttn;



    void Awake(){
        Ins = this;
        initPos = mTrans.position;
    }


	void Start () {
        // Sets the store link that doShare appends to the share text and uses as the share sheet
        // URL.
        LocKeys.SHARE_LINK = "https://play.google.com/store/apps/details?id=com.BribeRio.SwipeCasters"; //ANDROID
    }


    /// <summary>
    /// Pays the share reward on resume (pauseStatus false) if a share was started. shareStarted is
    /// cleared first so later resumes do not pay again, and giveShareCoins also checks
    /// shareCoinsGiven.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
            if (shareStarted) {
                shareStarted = false;
                giveShareCoins();
            }
        }
    }


    public void showResultScreen(string _text){
        // Runs only during play; the menu state set here makes a second call do nothing.
        if (!Game.isIngame()){return;}
        Game.state = Game.S_MENUS;

        // The leaderboard button is only usable while the services manager reports a connection.
        if (ServicesM.Ins.IsConnected()){
            leaderBttn.setInteractable(true);
        }else{
            leaderBttn.setInteractable(false);
        }

        UnityAds_M.Ins.increaseInterstitialCounter();

        // Duration 0 makes the fade panel transparent at once, clearing the opaque state that
        // rerty leaves behind.
        fadePanel.DOFade(0, 0);
        // The per-screen reward flags are reset so the share and invite rewards can each pay once
        // on this screen.
        shareStarted = false;
        shareCoinsGiven = false;
        inviteCoinsGiven = false;
        facebookBttn.setInteractable(true);
        twitterBttn.setInteractable(true);
        shareBttn.setInteractable(true);
        backButton.SetActive(false);
        mTrans.position = initPos;
        resultMenu.SetActive(true);

        BestScore.Ins.checkBestScore();


        scoreNum.SetText(LevelManager.Ins.mScore.ToString());
        bestNum.SetText(PlayerPrefs.GetInt(DataManager.Ins.bestScoreKey).ToString());
        levelGems.SetText(GemsManager.Ins.LevelGemsToGive.ToString());

        DataManager.Ins.saveIntValue(DataManager.Ins.playedOnce, 1);


        // tryToShowChest runs only after the 0.6 s slide ends, so the ad, gem animation and chest
        // roll wait for the panel to arrive.
        mTrans.DOMove(endPos.position, 0.6f).OnComplete(tryToShowChest);

        chestObj.GetComponent<ChestButton>().hideShine();
        chestObj.SetActive(false);
        waterMark.SetActive(false);
    }


    public void rerty(){
       
        // retryDelay switches the state and restarts only once the 0.4 s fade to opaque completes.
        fadePanel.DOFade(1, 0.4f).OnComplete(retryDelay);
       
    }
    public void retryDelay() {
        
        Game.state = Game.S_INGAME;

        MainMenuManager.Ins.retryWizard();
        resultMenu.SetActive(false);
        waterMark.SetActive(false);

        MainMenuManager.Ins.hideGold();
    }


    public void goToMainMenu() {
        Game.state = Game.S_MENUS;

        MainMenuManager.Ins.fadeToMainMenu();
        resultMenu.SetActive(false);
        waterMark.SetActive(false);

        MainMenuManager.Ins.hideGold();
    }


    //CHEST MENU ------------------------
    public void tryToShowChest(){
        UnityAds_M.Ins.showInterstitial();
        backButton.SetActive(true);
        MainMenuManager.Ins.showGems();
        addGemAnim();

        // Random.Range with ints excludes the maximum, so the roll is 1 to 99. With
        // chestAppearRate 30, rolls 1 to 30 pass, and the score must also exceed
        // chestAppearMinScore.
        int _rndNum = UnityEngine.Random.Range(1, 100);
        if (_rndNum <= GeneralData.chestAppearRate && LevelManager.Ins.mScore > GeneralData.chestAppearMinScore) {
            // Clearing rewardGiven lets WatchAdForCoins pay for and dismiss this new chest.
            WatchAdForCoins.Ins.rewardGiven = false;
            chestObj.SetActive(true);
            ChestButton.Ins.resetChest();
        }
    }


    public void checkAds() {

    }

    public void onChestClick() {
        Animator _chestAnim = chestObj.GetComponent<Animator>();
        _chestAnim.Play("Open");
    }


    //SHARE -------------------------------------------------------
    public void shareToFacebook(){
        c_shareType = facebookType;
        shareStarted = true;
        SoundFX.Ins.PlayGuiSnd();

        waterMark.SetActive(true);
        menuCanvasGroup.alpha = 0;

        // The watermark is shown and the menu hidden before capture, so the screenshot has the
        // watermark but not the menu; doShare reverses both.
        ScreenTaker.instance.CaptureScreen(doShare, TextureFormat.RGB24);
    }
    public void shareToTwitter() {
        c_shareType = twitterType;
        shareStarted = true;
        SoundFX.Ins.PlayGuiSnd();

        waterMark.SetActive(true);
        menuCanvasGroup.alpha = 0;

        ScreenTaker.instance.CaptureScreen(doShare, TextureFormat.RGB24);
    }

    public void openShareDialog() {
        c_shareType = shareType;
        shareStarted = true;
        SoundFX.Ins.PlayGuiSnd();

        waterMark.SetActive(true);
        menuCanvasGroup.alpha = 0;

        ScreenTaker.instance.CaptureScreen(doShare, TextureFormat.RGB24);
    }

    /// <summary>
    /// Receives the captured texture from the screen capture callback.
    /// </summary>
    public void doShare(Texture2D _texture){
        blackPanel.SetActive(true);
        menuCanvasGroup.alpha = 1;
        waterMark.SetActive(false);

        string _initText = LocalizationManager.Ins.GetLocalizedValue(LocKeys.SHARE_TEXT);
        // SHARE_TEXT is a format string whose {0} receives the score; the store link is then
        // appended after a space.
        string _shareText = String.Format(_initText, LevelManager.Ins.mScore);
        _shareText = _shareText + " " + LocKeys.SHARE_LINK;
        Debug_M.Log("SHARE > " + _shareText);

        // Branches on the target saved by the share click. Each composer gets the text and
        // screenshot, and the generic sheet also gets the link as its URL.
        if (c_shareType == facebookType) {
            shareStarted = true;

            FBShareComposer _composer = new FBShareComposer();
            _composer.Text = _shareText;
            _composer.AttachImage(_texture);

            NPBinding.Sharing.ShowView(_composer, FinishedSharing);
        } else if (c_shareType == twitterType) {
            shareStarted = true;

            TwitterShareComposer _composer = new TwitterShareComposer();
            _composer.Text = _shareText;
            _composer.AttachImage(_texture);
            NPBinding.Sharing.ShowView(_composer, FinishedSharing);
        } else if (c_shareType == shareType) {
            shareStarted = true;

            SocialShareSheet _composer = new SocialShareSheet();
            _composer.Text = _shareText;
            _composer.URL = LocKeys.SHARE_LINK;
            _composer.AttachImage(_texture);
            NPBinding.UI.SetPopoverPointAtLastTouchPosition();
            NPBinding.Sharing.ShowView(_composer, FinishedSharing);
        }
    }


    private void FinishedSharing(eShareResult _result) {
    }


    public void giveShareCoins(){
        // This guard makes the reward pay once per result screen even if resume fires again.
        if (shareCoinsGiven) {
            return;
        }
        shareCoinsGiven = true;
        SoundFX.Ins.Play(SoundFX.Ins.giveCoinsAfterAd);
        DataManager.Ins.saveGems(GeneralData.SHARE_GEMS_TO_GIVE);
        MainMenuManager.Ins.setGemLabel();
    }



    //GEM ANIM -----------------------------------------------------------------
    public void addGemAnim(){
        // Nothing to animate or save when no gems were earned.
        if (GemsManager.Ins.LevelGemsToGive <= 0) { return; }

        SoundFX.Ins.Play(SoundFX.Ins.goldCoin);
        // Stays true until goldAnimCompleted clears it at the end of the tween.
        LootManager.Ins.isIncrementingGold = true;

        // Gems are saved first, and the count-up then starts from the saved total minus the earned
        // gems. Example: with 5 earned and a stored total of 120, the label starts at 115 and
        // tweens to 120 over 0.5 s.
        DataManager.Ins.saveGems(GemsManager.Ins.LevelGemsToGive);
        int _goldNum = DataManager.Ins.getIntValue(DataManager.Ins.gemKey);
        mOldGold = _goldNum - GemsManager.Ins.LevelGemsToGive;
        MainMenuManager.Ins.setGoldLabel(mOldGold);
        DOTween.To(() => mOldGold, x => mOldGold = x, _goldNum, 0.5f).OnUpdate(updateGold).OnComplete(goldAnimCompleted);
        // Cleared after saving so a second call pays nothing; the levelGems label was already set
        // from the earlier value.
        GemsManager.Ins.LevelGemsToGive = 0;

    }
    public void updateGold(){
        MainMenuManager.Ins.setGoldLabel(mOldGold);
    }
    public void goldAnimCompleted() {
        LootManager.Ins.isIncrementingGold = false;
    }
    //GEM ANIM -----------------------------------------------------------------

    public void onInviteClick() {
        // The reward is paid right after SendInvite is called, and giveInviteCoins limits it to
        // once per result screen.
        Firebase_M.Ins.SendInvite();
        giveInviteCoins();
    }

    public void giveInviteCoins() {
        if (inviteCoinsGiven) {
            return;
        }
        inviteCoinsGiven = true;
        SoundFX.Ins.Play(SoundFX.Ins.giveCoinsAfterAd);
        DataManager.Ins.saveGems(GeneralData.INVITE_GEMS_TO_GIVE);
        MainMenuManager.Ins.setGemLabel();
    }



}

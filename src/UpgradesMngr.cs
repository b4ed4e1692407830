/*
 * Runs the in-level upgrades popup. Showing it sets the price from the current level and clears
 * all passive flags, and the player picks one upgrade. Paying with round gold or a finished
 * rewarded video turns on that upgrade's flag and closes the popup half a second later. Other code
 * reads the flags through the get...PasiveValue methods, which return a GeneralData modifier when
 * set and 0 otherwise. Because reset runs on every opening, a bought upgrade lasts only until the
 * popup is opened again.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class UpgradesMngr : MonoBehaviour {

    public static UpgradesMngr Ins;

    [Header ("Menu")]
    public GameObject upgradesMenu;        
    public CanvasGroup upgradesMenuCanvasGroup;
    public TextMeshProUGUI currentGoldText;

    [Header("Elements")]
    public Upgrade mUpgradeSelected;
    public TextMeshProUGUI mTitleLabel;
    public TextMeshProUGUI mDescLabel;
    public GameObject cursor;

    [Header("Buttons")]
    public CustomButton payWithCoinsBttn;
    public CustomButton payWithVideoBttn;
    public TextMeshProUGUI payWithCoinsTxt;

    /// <summary>
    /// Set by unlockUpgrade and cleared by reset each time the popup opens.
    /// </summary>
    public bool PASIVE_COINS_RATE = false;
    public bool PASIVE_GESTURE_TIME = false;
    public bool PASIVE_SS_TIME = false;

    public const int K_COINS_RATE = 1;
    public const int K_GESTURE_TIME = 2;
    public const int K_SS_TIME = 3;

    int mCost;
    int mOldGold;

    /// <summary>
    /// Holds the selected Upgrade's mId, which unlockUpgrade maps to a flag through the K_
    /// constants.
    /// </summary>
    int upgradeSelected = K_COINS_RATE;

    void Awake()
    {
        Ins = this;
    }

    // Use this for initialization
    void Start () {

        // Applies the Upgrade assigned in the inspector, so the cursor and description are set
        // before the popup first opens.
        selectUpgrade(mUpgradeSelected);

    }

    // Update is called once per frame
    void Update () {

        if (upgradesMenu.activeInHierarchy)
        {
            // Refreshes the gold label every frame while the popup is visible, so spending shows
            // without extra calls.
            currentGoldText.text = LevelManager.Ins.roundGold.ToString();
        }

    }

    public void reset() {
        PASIVE_COINS_RATE = false;
        PASIVE_GESTURE_TIME = false;
        PASIVE_SS_TIME = false;
    }

    public void showUpgradesMenu() {

        Game.state = Game.S_MENUS;

        // Levels 1, 2 and 5 cost 35, level 3 costs 50 and level 4 costs 65. Any other level keeps
        // the previous mCost, which is 0 if none was set yet.
        switch (Game.c_Level)
        {
            case 1:
                mCost = 35;
                break;
            case 2:
                mCost = 35;
                break;
            case 3:
                mCost = 50;
                break;
            case 4:
                mCost = 65;
                break;
            case 5:
                mCost = 35;
                break;
            default:
                break;
        }

        payWithCoinsBttn.setInteractable(true);
        mTitleLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.UPGRADES_POPUP));

        reset();

        MainMenuManager.Ins.showGems();
        upgradesMenu.SetActive(true);
        // This must run after mCost is set, because selectUpgrade writes the price into the coin
        // button label.
        selectUpgrade(mUpgradeSelected);

        // Snaps the alpha to 0 and then fades it to 1 over 0.4 s.
        upgradesMenuCanvasGroup.DOFade(0, 0);
        upgradesMenuCanvasGroup.DOFade(1, 0.4f);

        // The video button is enabled only when UnityAds_M reports a rewarded video as available.
        if (UnityAds_M.Ins.isAvailable())
        {
           payWithVideoBttn.setInteractable(true);
        }
        else {
            payWithVideoBttn.setInteractable(false);
        }
    }

    public void hideUpgradesMenu() {
        Game.state = Game.S_INGAME;
        SoundFX.Ins.PlayGuiSnd();
        MainMenuManager.Ins.hideGold();
        upgradesMenuCanvasGroup.DOFade(1, 0);
        upgradesMenu.SetActive(false);
        BackgroundMngr.Ins.levelFadeOut();
    }

    //PAY WITH COINS

    public void onPayWithGoldClick()
    {
        // With 30 round gold against a cost of 35, the gems-to-gold popup opens and nothing is
        // spent; with 40, the cost is taken and 5 remains.
        if (LevelManager.Ins.roundGold < mCost)
        {
            IAP_M.Ins.openGemsToGoldPopup();
            return;
        }

        payWithCoinsBttn.setInteractable(true);

        SoundFX.Ins.PlayGuiSnd();
        LevelManager.Ins.roundGold -= mCost;
        onPayComplete();
            
    }

    public void onPayComplete()
    {
        // The coin button is disabled before the upgrade is applied and is enabled again only when
        // the popup is next shown or checkGold runs.
        payWithCoinsBttn.setInteractable(false);

        unlockUpgrade();
        Invoke("onPayDelay", 0.5f);
    }

    public void onPayDelay()
    {
        hideUpgradesMenu();
    }

    public void checkGold()
    {
        // Enables the coin button only when round gold covers the cost; an equal amount counts as
        // enough.
        if (LevelManager.Ins.roundGold < mCost)
        {
            payWithCoinsBttn.setInteractable(false);
        } else {
            payWithCoinsBttn.setInteractable(true);
        }
    }



    //PAY WITH VIDEO

    public void onPayWithVideoClick()
    {
        UnityAds_M.Ins.ShowRewardedAd(UnityAds_M.AD_UPGRADE);

    }

    /// <summary>
    /// Called from UnityAds_M.setRewardType for AD_UPGRADE after a finished video, so no gold is
    /// spent.
    /// </summary>
    public void payWithVideo() {
        unlockUpgrade();
        Invoke("onPayDelay", 0.5f);
    }

    //OTHERS

    public void selectUpgrade(Upgrade _upgrade)
    {
        mUpgradeSelected = _upgrade;

        // The cursor moves to the chosen upgrade's local position.
        cursor.transform.localPosition = _upgrade.transform.localPosition;

        mDescLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(mUpgradeSelected.mDesc));
        upgradeSelected = _upgrade.mId;

        payWithCoinsTxt.SetText(mCost.ToString());

    }

    public void onClickSound()
    {
        SoundFX.Ins.PlayGuiSnd();
    }

    public void unlockUpgrade() {
        // Ids other than the three K_ constants set no flag.
        switch(upgradeSelected) {
            case K_COINS_RATE:
                PASIVE_COINS_RATE = true;
                break;
            case K_GESTURE_TIME:
                PASIVE_GESTURE_TIME = true;
                break;

            case K_SS_TIME:
                PASIVE_SS_TIME = true;
                break;

        }
    }

    public int getCoinsPasiveValue() {
        if (PASIVE_COINS_RATE)
        {
            return GeneralData.LUCK_MODIFIER;
        }
        else {
            return 0;
        }
    }

    public int getGesturePasiveValue()
    {
        if (PASIVE_GESTURE_TIME)
        {
            return GeneralData.SPELL_TIME_MODIFIER;
        }
        else {
            return 0;
        }
    }

    public int getSsPasiveValue() {
        if (PASIVE_SS_TIME)
        {
            return GeneralData.SS_MODIFIER;
        }
        else {
            return 0;
        }
    }
        
    

    public void addGoldAnim()
    {
        LootManager.Ins.isIncrementingGold = true;

        // Unlike onPayWithGoldClick, this path charges the stored gold through DataManager rather
        // than round gold.
        int oldGold = DataManager.Ins.getIntValue(DataManager.Ins.goldKey);

        DataManager.Ins.saveGold(-mCost);

        mOldGold = oldGold;


        MainMenuManager.Ins.setGoldLabel(mOldGold);
        // Tweens mOldGold down by mCost over 0.5 s, with updateGold pushing each value to the
        // label. With 100 gold and a cost of 50, the label counts from 100 to 50, then
        // goldAnimCompleted applies the upgrade.
        DOTween.To(() => mOldGold, x => mOldGold = x, (oldGold - mCost), .5f).OnUpdate(updateGold).OnComplete(goldAnimCompleted);


    }

    public void updateGold()
    {
        MainMenuManager.Ins.setGoldLabel(mOldGold);
    }

    public void goldAnimCompleted()
    {
        LootManager.Ins.isIncrementingGold = false;
        onPayComplete();
    }
}

/*
 * Chest reward menu paid for by watching a rewarded ad. onWatchAdClick requests the ad, and
 * giveGold pays the chest gems, disables the button and closes the menu 0.2 s later. hideChestMenu
 * dismisses the chest only when rewardGiven is set. ResultScreen clears rewardGiven whenever a new
 * chest appears.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WatchAdForCoins : MonoBehaviour {

    public static WatchAdForCoins Ins;
    public TextMeshProUGUI title;


    public GameObject chestMenu; //MenuHolder
    public GameObject chestObj; //Chest gameObject
    public Button adButton;
    public CustomButton payWithVideoBttn;
    public bool rewardGiven;


    void Awake(){
        Ins = this;
    }
	

    public void onWatchAdClick() {
        UnityAds_M.Ins.ShowRewardedAd(UnityAds_M.AD_WATCH_TO_COINS);
    }

    public void giveGold(){
        SoundFX.Ins.Play(SoundFX.Ins.giveCoinsAfterAd);

        rewardGiven = true;
        adButton.interactable = false;
        DataManager.Ins.saveGems(GeneralData.chestCoinstoGive);
        Invoke("hideChestMenu", 0.2f);
        MainMenuManager.Ins.setGemLabel();
    }

    public void showChestMenu() {
        chestMenu.SetActive(true);
        adButton.interactable = true;

        // The video button is enabled only while the ad manager reports an ad as available.
        if (UnityAds_M.Ins.isAvailable()) {
            payWithVideoBttn.setInteractable(true);
        } else {
            payWithVideoBttn.setInteractable(false);
        }
    }

    public void hideChestMenu() {
        SoundFX.Ins.PlayGuiSnd();

        ChestButton.Ins.resetChest();
        chestMenu.SetActive(false);

        if(rewardGiven){
            ChestButton.Ins.dismissChest();
        }
    }
}

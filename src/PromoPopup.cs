/*
 * Purchase promo popup that waits for the in-app purchase manager. InvokeMenu shows it at once
 * when purchases are initialized; otherwise it sets showMenuInvoked so the popup can be shown
 * later. showMenu skips offline devices and promos already marked done. It then counts each
 * attempt in stored data and shows the popup only within a window of attempts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class PromoPopup : MonoBehaviour {

    public static PromoPopup Ins;
    public GameObject promoMenu;
    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI descLabel;
    public TextMeshProUGUI priceLabel;
    public bool showMenuInvoked;


    void Awake() {
        Ins = this;
    }


    public void InvokeMenu() {
        bool _isActive = IAP_M.Ins.IsInitialized();
        if (_isActive) {
            showMenuInvoked = false;
            showMenu();
        }else{
            showMenuInvoked = true;
        }
    }


    public void showMenu(){
        showMenuInvoked = false;
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return;
        }

        int _alreadyDone = DataManager.Ins.getIntValue(DataManager.IAP_PROMO_POPUP);
        if(_alreadyDone == 1){
            return;
        }

        //Game played X times ?
        int _timesPlayed = DataManager.Ins.getIntValue(DataManager.PROMO_TIMES_SHOWN);
        _timesPlayed += 1;
        DataManager.Ins.saveIntValue(DataManager.PROMO_TIMES_SHOWN, _timesPlayed);
        // The counter is saved before this check, so every online attempt counts. The popup shows
        // from the 2nd attempt through PROMO_TIMES_TO_SHOW + 1; with a value of 3, attempts 2, 3
        // and 4 show it.
        if(_timesPlayed < 2 || _timesPlayed > GeneralData.PROMO_TIMES_TO_SHOW + 1){
            return;
        }
        setUpPopup();
        promoMenu.SetActive(true);
    }


    public void setUpPopup() {
        titleLabel.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.PROMO_TITLE);
        descLabel.text = "- " + LocalizationManager.Ins.GetLocalizedValue(LocKeys.U_FULL_SILVER)
                       + "\n- " + LocalizationManager.Ins.GetLocalizedValue(LocKeys.UNLOCK_MAGE)
                       + "\n- " + GeneralData.PROMO_GEMS_TO_GIVE + " " + LocalizationManager.Ins.GetLocalizedValue(LocKeys.GEMS);
        // The price comes from product number 9, the same number onBuyClick buys.
        priceLabel.text = IAP_M.Ins.getLocalizedPrice(IAP_M.Ins.getIdByNum(9));
    }


    public void onCloseClick(){
        SoundFX.Ins.PlayGuiSnd();
        promoMenu.SetActive(false);
    }


    public void onBuyClick() {
        IAP_M.Ins.BuyIAP(9);
    }
}

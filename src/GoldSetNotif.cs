/*
 * Notification popup singleton: showMenu and hideMenu toggle its menu object, and clicking the
 * mark closes it and then opens the unlockables menu.
 */
using DG.Tweening;
using UnityEngine;

public class GoldSetNotif : MonoBehaviour {

    public static GoldSetNotif Ins;
    public GameObject goldSetNotifMenu;


    void Awake(){
        Ins = this;
    }


    public void onMarkClick(){
        hideMenu();
        UnlockablesManager.Ins.callMenu();
    }


    public void showMenu() {
        goldSetNotifMenu.SetActive(true);
    }


    public void hideMenu(){
        goldSetNotifMenu.SetActive(false);
    }
}

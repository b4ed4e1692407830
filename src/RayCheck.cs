/*
 * While the unlockables menu is open, casts a 2D ray each frame from this object along
 * buttonEndPos.localPosition as the direction, and passes any hit to checkItemData.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RayCheck : MonoBehaviour {
    RaycastHit2D buttonHit;

    
    void Update () {
        if (!UnlockablesManager.Ins.isMenuOpen) {
            return;
        }

        buttonHit = Physics2D.Raycast(transform.position, UnlockablesManager.Ins.buttonEndPos.localPosition);
        if (buttonHit){
            UnlockablesManager.Ins.checkItemData(buttonHit);
        }
    }
}

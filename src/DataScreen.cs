/*
 * Debug panel that, each frame while its menu object is active in the hierarchy, writes line
 * counts and spell timing values into text labels. The minLines, maxLines and resLines fields are
 * set elsewhere and shown as they are. The timing labels read the LevelManager and UpgradesMngr
 * singletons directly, so both must exist before the menu is opened.
 */
using UnityEngine;
using TMPro;

public class DataScreen : MonoBehaviour {

    public static DataScreen Ins;
    public bool isActive;


    public GameObject dataScreenMenu;

    [Header("Spells")]
    public TextMeshProUGUI SpellDataLabel;
    public TextMeshProUGUI SpellTimeLabel;
    public TextMeshProUGUI SpellTimeLabelFinal;
    public TextMeshProUGUI SpellTimeLabelCounter;
    public TextMeshProUGUI SpellTimeLabelUpgrade;
    public TextMeshProUGUI SpellTimeLabelGameComplete;

    public int minLines;
    public int maxLines;
    public int resLines;
    public int spellTime;


    void Awake(){
        Ins = this;
    }


	void Update () {
        if(!dataScreenMenu.activeInHierarchy){
            return;
        }

        SpellDataLabel.SetText("Min: " + minLines + "  |  Max: " + maxLines + "  |  Res: " + resLines);
        SpellTimeLabel.SetText(LevelManager.Ins.spellTime + " milisec");
        // Divides milliseconds by 1000f to get seconds, so 2500 shows as 2.5 sec; the counter
        // below also rounds to one decimal with F1.
        SpellTimeLabelFinal.SetText((LevelManager.Ins.timeResult/1000f) + " sec");
        SpellTimeLabelCounter.SetText((LevelManager.Ins.timeToShow/1000f).ToString("F1") + " sec");
        SpellTimeLabelGameComplete.SetText(LevelManager.Ins.decreasePercent + " milisec");
        SpellTimeLabelUpgrade.SetText(UpgradesMngr.Ins.getGesturePasiveValue() + " milisec");
    }
}

/*
 * Settings menu singleton. refreshToggles applies the stored music and sound flags to the music
 * and sound managers, then has each toggle redraw itself; it runs at Start and each time the menu
 * opens. showSettings also hides the restore, haptic and cloud-loading buttons. It sets the cloud
 * button's interactivity from network reachability and refreshes that button's localized label.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsGame : MonoBehaviour {

    public static SettingsGame Ins;
	public GameObject restoreBttn;
    public GameObject hapticBttn;
    public GameObject settingsMenu;
    public List<CustomToggle> toggeList;


    [Header("Loading cloud data")]
    public GameObject loadingCloudBttn;
    public TextMeshProUGUI loadingCloudLabel;


    void Awake(){
        Ins = this;
    }


    void Start(){
        refreshToggles();
    }


    public void showSettings() {
        refreshToggles();

        SoundFX.Ins.PlayGuiSnd();
        settingsMenu.SetActive(true);

        restoreBttn.SetActive(false);
        hapticBttn.SetActive(false);

        loadingCloudBttn.SetActive(false);
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            loadingCloudBttn.GetComponent<CustomButton>().setInteractable(false);
        } else {
            loadingCloudBttn.GetComponent<CustomButton>().setInteractable(true);
        }

        setLoadingText();
    }


    public void hideSettings() {
        SoundFX.Ins.PlayGuiSnd();
        settingsMenu.SetActive(false);
    }
    

    public void setLoadingText(){
        loadingCloudLabel.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.LOADING_CALLBACK);
    }
    

    public void refreshToggles(){
        // A stored 0 leaves music unmuted and sounds allowed; any other value mutes music or
        // blocks sounds.
        if (DataManager.Ins.getIntValue(DataManager.KEY_MUSIC) == 0) {
            MusicManager.Ins.setMute(false);
        } else {
            MusicManager.Ins.setMute(true);
        }

        if (DataManager.Ins.getIntValue(DataManager.KEY_SFX) == 0) {
            SoundFX.Ins.blockSounds = false;
        } else {
            SoundFX.Ins.blockSounds = true;
        }

        // Each toggle in the list redraws its image after the settings above are applied.
        for (int i = 0; i < toggeList.Count; i++) {
            toggeList[i].checkImage();
        }
    }
}

/*
 * Connects the game to platform social services. Achievements and best scores go through Unity's
 * Social API, and leaderboards open through ServicesM. DataManager's save string is written to and
 * read from cloud storage via the VoxelBusters plugin, only while Social.localUser is
 * authenticated. Loaded cloud data goes to DataManager for comparison. A conflict popup lets the
 * player push the device data to the cloud or overwrite local data with mOriginalData.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.SocialPlatforms; using TMPro; using System;
public class GooglePlay : MonoBehaviour {
 /// <summary>
 /// Ins is set in Awake, so other scripts can reach this object only after it has awoken.
 /// onChooseCloudClick writes mOriginalData into local data.
 /// </summary>
 public static GooglePlay Ins; private string isFirstTime = "isFirstTime";  public CustomToggle googlePlayBtn; public CustomButton leadersBtn, leadersBtnRes; public bool isConnected;  [Header("Conflict Popup")] public GameObject conflictPopup; public TextMeshProUGUI conflictPopupTitle; public TextMeshProUGUI cloudScoreTitle; public TextMeshProUGUI localScoreTitle; [Header("Same Data Menu")] public GameObject sameDataMenu; public TextMeshProUGUI sameDataMenuText; [Header("Cloud Data Erro Menu")] public GameObject cloudDataErrorMenu; public TextMeshProUGUI cloudDataErrorText; [Header("Conflict Popup Local Info")] public TextMeshProUGUI localTitle; public TextMeshProUGUI localDate, localGems, localScore; [Header("Conflict Popup Cloud Info")] public TextMeshProUGUI cloudTitle; public TextMeshProUGUI cloudDate, cloudGems, cloudScore;  public string mOriginalData; public string mUnmergedData;  void Awake(){Ins = this;}
 // Use this for initialization
 void Start () { initConnection(); }  private const string SAVE_NAME = "SC_CloudSave";  private bool isSaving;  private bool isCloudDataLoaded;  public bool dataDiffPopusShown;  public void initConnection(){}  public void googlePlayServicesLogin(){}
  /// <summary>
  /// Asks at most once. It returns when offline or when KEY_GOOGLE_PLAY_ASK is already 1; otherwise
  /// it sets that flag before fetching the prompt title.
  /// </summary>
  public void showAndroidConnectionAsk(){if(Application.internetReachability == NetworkReachability.NotReachable) return; if(DataManager.Ins.getIntValue(DataManager.KEY_GOOGLE_PLAY_ASK) == 1) return;DataManager.Ins.saveIntValue(DataManager.KEY_GOOGLE_PLAY_ASK, 1); 
 // checkGooglePlayState forwards the current authentication state to ServicesM through the connect
 // or disconnect handler.
 string t = LocalizationManager.Ins.GetLocalizedValue(LocKeys.GOOGLE_CONNECTION_TITLE);  }  public void OnPlayerConnected(){ServicesM.Ins.OnPlayerConnected();}  public void OnPlayerDisconnected(){ServicesM.Ins.OnPlayerDisconnected();}  public void toggleConnection(){}  public void checkGooglePlayState(){if(Social.localUser.authenticated){OnPlayerConnected();}else{OnPlayerDisconnected();}}  public void showAchievements(){SoundFX.Ins.PlayGuiSnd();Social.ShowAchievementsUI();}
 /// <summary>
 /// Achievements are reported at progress 100, and the result is ignored. Level-clear matches
 /// Game.c_Level 1 to 4; other levels report nothing. The unlock method compares _id+1 against the
 /// Game hero constants, so an _id of n is matched as n+1.
 /// </summary>
 public void unlockAchievement(string _id){Social.ReportProgress(_id, 100, (bool success) => {});}  public void unlockLevelClearAchievement (){switch(Game.c_Level){case 1:unlockAchievement(AchievementManager.KEY_LEVEL_CLEAR_1);break;case 2:unlockAchievement(AchievementManager.KEY_LEVEL_CLEAR_2);break;case 3:unlockAchievement(AchievementManager.KEY_LEVEL_CLEAR_3);break;case 4:unlockAchievement(AchievementManager.KEY_LEVEL_CLEAR_4);break;}}  public void unlockMageUnlockAchievement(int _id){switch(_id+1){case Game.H_MAGE:unlockAchievement(AchievementManager.KEY_UNLOCK_MAGE);break;case Game.H_RACOON:unlockAchievement(AchievementManager.KEY_UNLOCK_RACOON);break;case Game.H_WHITE_WITCH:unlockAchievement(AchievementManager.KEY_UNLOCK_WITCH);break;}}  public void showLeaders(){SoundFX.Ins.PlayGuiSnd();ServicesM.Ins.ShowLeaders();}  public void reportBestScore(int _best){Social.ReportScore(_best, AchievementManager.KEY_LEADERBOARDS, (bool success) => {});}  public void onLoadCoudDataClick(){}  // Game Data Serialisation and Deserialisation
 /// <summary>
 /// Converting to and from the cloud save format is left entirely to DataManager.
 /// </summary>
 private string GameDataToString(){Debug_M.Log("Google Play - GameDataToString");
 return DataManager.Ins.getCloudSaveString();}  private void StringToGameData(string localData){DataManager.Ins.updateLocalWithClousdString(localData);}
 /// <summary>
 /// LoadLocal and SaveLocal keep the same save string in PlayerPrefs under SAVE_NAME. Loading
 /// applies it through DataManager's update method.
 /// </summary>
 private void LoadLocal(){Debug_M.Log("Google Play - LoadLocal");
 StringToGameData(PlayerPrefs.GetString(SAVE_NAME));										 }  private void SaveLocal(){Debug_M.Log("Google Play - SaveLocal");PlayerPrefs.SetString(SAVE_NAME, GameDataToString());}
 /// <summary>
 /// The popup fills only the device column: today's date, current gems and best score. Choosing
 /// local calls SaveData; choosing cloud writes mOriginalData into local data. The same-data menu
 /// opens only while the settings menu is active in the hierarchy. LoadData returns early when
 /// unauthenticated, when the cloud-checked flag is 1, or when the cloud string is null or empty.
 /// Otherwise it shows loading and hands the string to DataManager for comparison.
 /// </summary>
 public void showConflictPopup(){Debug_M.Log("Google Play - showConflictPopup");localDate.text = System.DateTime.Now.ToString("yyyy/MM/dd");localGems.text = DataManager.Ins.getGems().ToString();localScore.text = DataManager.Ins.getIntValue(DataManager.Ins.bestScoreKey).ToString();conflictPopupTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.CHOOSE_DATA);localTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.DEVICE);cloudTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.CLOUD);localScoreTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.SCORE);cloudScoreTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.SCORE);conflictPopup.SetActive(true);}  public void onChooseLocalClick(){Debug_M.Log("Google Play - onChooseLocalClick");SoundFX.Ins.PlayGuiSnd(); SaveData();conflictPopup.SetActive(false);}  public void onChooseCloudClick(){Debug_M.Log("Google Play - onChooseCloudClick");SoundFX.Ins.PlayGuiSnd();DataManager.Ins.updateLocalWithClousdString(mOriginalData);conflictPopup.SetActive(false);}  public void showSameDataMenu(){if(SettingsGame.Ins.settingsMenu.activeInHierarchy){LocalizationLabels.Ins.setLabelsText();sameDataMenuText.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.CLOUD_SAME_DATA);sameDataMenu.SetActive(true);}}  public void hideSameDataMenu(){sameDataMenu.SetActive(false);}  public void showCloudDataErrorMenu(){LocalizationLabels.Ins.setLabelsText();cloudDataErrorText.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.CLOUD_DATA_ERROR);cloudDataErrorMenu.SetActive(true);}  public void hideCloudDataErrorMenu(){cloudDataErrorMenu.SetActive(false);}  public void SaveData(){if(!Social.localUser.authenticated) return; VoxelBusters.NativePlugins.NPBinding.CloudServices.SetString(SAVE_NAME, GameDataToString());
    }  public void LoadData(){if(!Social.localUser.authenticated || DataManager.Ins.getIntValue(DataManager.KEY_CLOUD_DATA_CHECKED) == 1) return; string cloudData = VoxelBusters.NativePlugins.NPBinding.CloudServices.GetString(SAVE_NAME); if(string.IsNullOrEmpty(cloudData)) return; LoadingCallback.Ins.showLoading(); StringFromCloudToGameData(cloudData, GameDataToString());
    }  private void StringFromCloudToGameData(string cloudData, string localData){Debug_M.Log("Google Play - StringFromCloudToGameData");DataManager.Ins.compareLocalWithClousdString(cloudData);}
}

/*
 * Binds a settings toggle to one integer DataManager key chosen by toggleType. A click flips the
 * stored value between 0 and 1 and redraws the toggle. A stored 0 shows the on sprites and any
 * other value shows the off sprites. The CustomButton on the same object gets the matching pressed
 * sprite.
 */
using System.Collections; using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;  public class CustomToggle : MonoBehaviour { public enum toggleTypeEnum{Music = 1, SFX, Notifications, GooglePlay, Tuto, Haptic, CloudSync} [Header("Images")] public Image toggleImage; public Sprite onSprt_normal; public Sprite onSprt_pressed; public Sprite offSprt_normal; public Sprite offSprt_pressed; [Header("Type")] public toggleTypeEnum toggleType;  string dataKey; int currentData; 
 /// <summary>
 /// dataKey is set only in Start, so clicks before Start read an unset key. onToggleClick writes 0
 /// when the stored value is 1 and 1 otherwise: a stored 1 becomes 0, which checkImage draws as on.
 /// It then refreshes every toggle through SettingsGame.
 /// </summary>
 void Start(){switch(toggleType){ case toggleTypeEnum.Music: dataKey = DataManager.KEY_MUSIC; break; case toggleTypeEnum.SFX: dataKey = DataManager.KEY_SFX; break; case toggleTypeEnum.Notifications: dataKey = DataManager.KEY_NOTIF; break; case toggleTypeEnum.GooglePlay: dataKey = DataManager.KEY_GOOGLE_PLAY; break; case toggleTypeEnum.Tuto: dataKey = DataManager.KEY_TUTO_ACTIVE; break; case toggleTypeEnum.Haptic: dataKey = DataManager.KEY_HAPTIC_ACTIVE; break; case toggleTypeEnum.CloudSync: dataKey = DataManager.KEY_CLOUD_SYNC; break; }checkImage();}  public void onToggleClick(){currentData = DataManager.Ins.getIntValue(dataKey);if(currentData == 1){DataManager.Ins.saveIntValue(dataKey, 0);}else{DataManager.Ins.saveIntValue(dataKey, 1);}checkImage();SettingsGame.Ins.refreshToggles();SoundFX.Ins.PlayGuiSnd();}  public void checkImage(){currentData = DataManager.Ins.getIntValue(dataKey);if (currentData == 0){toggleImage.sprite = onSprt_normal;GetComponent<CustomButton>().pressedIcon = onSprt_pressed;}else{toggleImage.sprite = offSprt_normal;GetComponent<CustomButton>().pressedIcon = offSprt_pressed;}}
 #region For Google Play
 /// <summary>
 /// setOn saves 0 and setOff saves 1, matching checkImage. forceOff changes only the sprites and
 /// leaves the stored value as it is.
 /// </summary>
 public void setOn(){DataManager.Ins.saveIntValue(dataKey, 0);checkImage();}  public void setOff(){DataManager.Ins.saveIntValue(dataKey, 1);checkImage();}  public void forceOff(){toggleImage.sprite = offSprt_normal;GetComponent<CustomButton>().pressedIcon = offSprt_pressed;}  public void SetInteractable(bool interactable){ GetComponent<CustomButton>().setInteractable(interactable); }
#endregion
}

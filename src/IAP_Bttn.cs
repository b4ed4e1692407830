/*
 * Button bound to one gem amount: clicking grants it through IAP_M.giveGems, and setText labels it
 * with the localized gems word.
 */
using UnityEngine;
using TMPro;

public class IAP_Bttn : MonoBehaviour
{
	[Header("Elements")]
	 public int coinsAmount;

	 public TextMeshProUGUI textLabel;

	public void onIapClick()
	{
		IAP_M.Ins.giveGems(coinsAmount);
		SoundFX.Ins.PlayGuiSnd();
	}

	public void setText()
	{
		textLabel.text = "" + coinsAmount + " " + LocalizationManager.Ins.GetLocalizedValue(LocKeys.GEMS);
	}
}

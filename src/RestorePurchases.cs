/*
 * Shows and hides a restore-purchases panel through a static instance, and plays the GUI click
 * sound on the hide and restore actions.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour
{
	public static RestorePurchases Ins;

	public GameObject restoreMenu;

	void Awake()
	{
		Ins = this;
	}

	public void showRestoreMenu()
	{
		restoreMenu.SetActive( true );
	}

	public void hideRestoreMenu()
	{
		SoundFX.Ins.PlayGuiSnd();
		restoreMenu.SetActive( false );
	}

	public void restorePurchases()
	{
		SoundFX.Ins.PlayGuiSnd();
	}
}

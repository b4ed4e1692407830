using UnityEngine;
using System.Collections.Generic;

public class LangManager : MonoBehaviour {

	public static LangManager Ins;
	public CustomButton langButton;
	public List<Sprite> flagNormalList;
	public List<Sprite> flagPressedList;

	private int iter;

	void Start () {
		// Runs on first launch only. The marker key makes later starts use the stored index
		// instead of the device language.
		if (!PlayerPrefs.HasKey (DataManager.KEY_LANG_SETTED)) {
			DataManager.Ins.saveIntValue (DataManager.KEY_LANG_SETTED, 1);

			SystemLanguage sysLang = Application.systemLanguage;

			Debug.Log ("Lang-Check - deviceLang " + sysLang);

			// Indices must match the order of both flag lists and the changeLang switch: Japanese
			// is 7 and Korean is 8. Unlisted languages leave iter at 0, which is English.
			if (sysLang == SystemLanguage.English) {
				iter = 0;
			} else if (sysLang == SystemLanguage.Spanish) {
				iter = 1;
			} else if (sysLang == SystemLanguage.Portuguese) {
				iter = 2;
			} else if (sysLang == SystemLanguage.French) {
				iter = 3;
			} else if (sysLang == SystemLanguage.German) {
				iter = 4;
			} else if (sysLang == SystemLanguage.ChineseSimplified) {
				iter = 5;
			} else if (sysLang == SystemLanguage.ChineseTraditional) {
				iter = 6;
			} else if (sysLang == SystemLanguage.Korean) {
				iter = 8;
			} else if (sysLang == SystemLanguage.Japanese) {
				iter = 7;
			}

			Debug.Log ("Lang-Check - iter " + iter);

			DataManager.Ins.saveIntValue (DataManager.KEY_LANG_ITER, iter);
		} else {
			int storedIter = DataManager.Ins.getIntValue (DataManager.KEY_LANG_ITER);

			iter = storedIter;

			Debug.Log ("Lang-Check - currLang " + storedIter);
		}

		changeFlag ();
		changeLang ();
	}

	void Awake () {
		Ins = this;
	}
	
	public void onLangClick()
	{
		SoundFX.Ins.PlayGuiSnd();
		// Wraps to 0 after the last flag; with 9 flags, 8 goes to 0. flagPressedList needs at
		// least as many entries.
		iter++;
		if (iter >= flagNormalList.Count)
			iter = 0;
		DataManager.Ins.saveIntValue(DataManager.KEY_LANG_ITER, iter);
		 
		changeFlag ();
		changeLang ();

		LocalizationLabels.Ins.checkDiffLabel();
	}

	public void changeFlag()
	{
		langButton.changeIcon (flagNormalList [iter], flagPressedList [iter]);
		langButton.updateImages ();
	}


	public void changeLang()
	{
		// Case order differs from index order, and only the values matter. An index with no case
		// loads no text.
		switch (iter) {
		case 0:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_EN);
			break;
		case 1:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_ES);
			break;
		case 2:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_PO);
			break;
		case 3:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_FR);
			break;
		case 4:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_DE);
			break;
		case 5:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_CS);
			break;
		case 6:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_CT);
			break;
		case 8:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_KO);
			break;
		case 7:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_JP);
			break;
		}
	}

}

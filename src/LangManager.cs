/*
 * Chooses and switches the game language. On first launch it maps the device language to an index
 * and saves it; on later launches it restores the saved index. Each button press advances the
 * index with wrap-around. The index picks both the flag sprites on the language button and the
 * localization file to load, so the flag lists must follow the same order as the Game.LANG_
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

public class LangManager : MonoBehaviour {

	public static LangManager Ins;
	public CustomButton langButton;
	public List<Sprite> flagNormalList;
	public List<Sprite> flagPressedList;

	/// <summary>
	/// Index into the flag lists, matched against the Game.LANG_ constants and persisted under
	/// KEY_LANG_ITER.
	/// </summary>
	private int iter;

	void Start () {
		// The presence of KEY_LANG_SETTED marks that a language was chosen before; it is written
		// first, so device detection happens only once.
		if (!PlayerPrefs.HasKey (DataManager.KEY_LANG_SETTED)) {
			DataManager.Ins.saveIntValue (DataManager.KEY_LANG_SETTED, 1);

			SystemLanguage sysLang = Application.systemLanguage;

			Debug.Log ("Lang-Check - deviceLang " + sysLang);

			if (sysLang == SystemLanguage.English) {
				iter = Game.LANG_ENGLISH;
			} else if (sysLang == SystemLanguage.Spanish) {
				iter = Game.LANG_SPANISH;
			} else if (sysLang == SystemLanguage.Portuguese) {
				iter = Game.LANG_PORTUGUES;
			} else if (sysLang == SystemLanguage.French) {
				iter = Game.LANG_FRANCAIS;
			} else if (sysLang == SystemLanguage.German) {
				iter = Game.LANG_DEUTSCH;
			} else if (sysLang == SystemLanguage.ChineseSimplified) {
				iter = Game.LANG_CHINESE_S;
			} else if (sysLang == SystemLanguage.ChineseTraditional) {
				iter = Game.LANG_CHINESE_T;
			} else if (sysLang == SystemLanguage.Korean) {
				iter = Game.LANG_KOREAN;
			} else if (sysLang == SystemLanguage.Japanese) {
				iter = Game.LANG_JAPANESE;
			}

			// A device language outside the nine handled keeps iter at its field default of 0.
			Debug.Log ("Lang-Check - iter " + iter);

			DataManager.Ins.saveIntValue (DataManager.KEY_LANG_ITER, iter);
		} else {
			int storedIter = DataManager.Ins.getIntValue (DataManager.KEY_LANG_ITER);

			iter = storedIter;

			Debug.Log ("Lang-Check - currLang " + storedIter);
		}

		// Runs after Awake has set Ins and applies the flag and text for the chosen index.
		changeFlag ();
		changeLang ();
	}

	void Awake () {
		Ins = this;
	}
	
	public void onLangClick()
	{
		SoundFX.Ins.PlayGuiSnd();
		iter++;
		// Wraps by the number of normal flags. Example with 9 flags: index 8 becomes 9, then
		// resets to 0.
		if (iter >= flagNormalList.Count)
			iter = 0;
		DataManager.Ins.saveIntValue(DataManager.KEY_LANG_ITER, iter);
		 
		changeFlag ();
		changeLang ();

		// Labels are refreshed after the new text has loaded, so they read the new language.
		LocalizationLabels.Ins.checkDiffLabel();
	}

	public void changeFlag()
	{
		// flagPressedList must be at least as long as flagNormalList, since both are indexed by
		// iter.
		langButton.changeIcon (flagNormalList [iter], flagPressedList [iter]);
		langButton.updateImages ();
	}


	public void changeLang()
	{
		// An index matching no constant loads nothing, leaving the previous text in place.
		switch (iter) {
		case Game.LANG_ENGLISH:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_EN);
			break;
		case Game.LANG_SPANISH:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_ES);
			break;
		case Game.LANG_PORTUGUES:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_PO);
			break;
		case Game.LANG_FRANCAIS:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_FR);
			break;
		case Game.LANG_DEUTSCH:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_DE);
			break;
		case Game.LANG_CHINESE_S:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_CS);
			break;
		case Game.LANG_CHINESE_T:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_CT);
			break;
		case Game.LANG_KOREAN:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_KO);
			break;
		case Game.LANG_JAPANESE:
			LocalizationManager.Ins.LoadLocalizedText (LocKeys.SC_LOC_JP);
			break;
		}
	}

}

/*
 * Applies the chosen language to the menus. It swaps fonts and materials on two label lists, swaps
 * the logo and two warning sprites for some languages, and fills fixed labels from
 * LocalizationManager. The language index comes from DataManager under KEY_LANG_ITER and is
 * compared against Game's language constants. setLabelsText is the entry point, while the font
 * setters and checkDiffLabel can also be called on their own.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationLabels : MonoBehaviour {
	public static LocalizationLabels Ins;

	[Header("Logo")]
	public Image logoImg;
	public Sprite logoNormal;
	public Sprite logoJap;

	[Header("About")]
	public TextMeshProUGUI howToPlay;
	public TextMeshProUGUI story;
	public TextMeshProUGUI moreGames;
	public TextMeshProUGUI translationsTitle;
	
	[Header("Result Screen")] 
	public TextMeshProUGUI score;
	public TextMeshProUGUI best;
	public TextMeshProUGUI share;
	public TextMeshProUGUI receive;
	
	[Header("Popups")]
	public TextMeshProUGUI continueTitle;
	public TextMeshProUGUI watchAdToCoins;
	public TextMeshProUGUI restoreP;
	public TextMeshProUGUI goldSetNotif;
	
	[Header("General")]
	public TextMeshProUGUI loading;
	
	[Header("Fonts")]
	public TMP_FontAsset halfBoldPixelFont;
	public TMP_FontAsset halfBoldPixelFontOutline;
	public TMP_FontAsset PixelAzureFont;
	public Material halfBoldPixelMat;
	public Material halfBoldPixelMatOutline;
	public Material PixelAzureMat;
	
	[Header("Chinese & Jap fonts")]
	public TMP_FontAsset chineseFont;
	public Material chineseMat;

	[Header("Korean font")]
	public TMP_FontAsset koreanFont;
	public Material koreanMat;
	
	[Header("Label lists")]
	public List<TextMeshProUGUI> labelListA;
	public List<TextMeshProUGUI> labelListB;

	[Header("Japanese Fonts")]
	public TMP_FontAsset japFont;
	public Material japMat;

	public TextMeshProUGUI diffLabel;

	[Header("Sprite Ref")]
	public Image dangerImg;
	public Image defendImg;
	[Header("Korean Sprite")]
	public Sprite dangerKorSprite;
	public Sprite defendKorSprite;
	
	void Awake () {
		Ins = this;
	}

	public void setLabelsText(){
		// The stored index decides both the logo and the font set below; the text values
		// themselves come from LocalizationManager.
		int lngIter = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);

		if(lngIter == Game.LANG_JAPANESE){
			// Japanese gets its own logo sprite through overrideSprite, which leaves the Image's
			// base sprite untouched.
			logoImg.overrideSprite = logoJap;
		}else{
			// A null overrideSprite makes the Image fall back to its own sprite, which restores
			// the normal logo.
			logoImg.overrideSprite = null;
		}

		// Both Chinese variants share one font, and any language not listed falls through to the
		// default pixel fonts.
		if(lngIter == Game.LANG_CHINESE_S || lngIter == Game.LANG_CHINESE_T){ // check to change fonts for chinese
			setLabelFontChinese();
		}else if(lngIter == Game.LANG_JAPANESE){ // check to change fonts for japanese
			setLabelFontJapanese();
		}else if(lngIter == Game.LANG_KOREAN){
			setLabelFontKorean();
		}else{
			setLabelFont();
		}


		/*
			About
		*/
		howToPlay.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.HOW_TO_PLAY));
		story.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.STORY_TITLE));
		moreGames.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.MORE_GAMES));
		translationsTitle.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.TRANSLATIONS_TITLE));

		/*
			Result Screen
		*/
		score.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.SCORE));
		best.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.BEST));
		share.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.SHARE));
		receive.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.RECEIVE));

		/*
			Popups
		*/
		continueTitle.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.CONTINUE));
		watchAdToCoins.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.WATCH_ADD_TO_COINS));
		restoreP.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.RESTORE_PURCHASES));
		goldSetNotif.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.GOLD_SET_NOTIF));

		/*
			General
		*/
		loading.SetText(LocalizationManager.Ins.GetLocalizedValue(LocKeys.LOADING));

		// Labels owned by other screens are refreshed last, after this screen's fonts and texts
		// are set.
		CharacterSelection.Ins.setDifficultyLabel();
		SettingsGame.Ins.setLoadingText();
	}	

	/// <summary>
	/// Default set: list A gets the PixelAzure font and list B the half-bold pixel font, each with
	/// its matching material, and the warning sprites return to normal.
	/// </summary>
	public void setLabelFont(){
		for(int i = 0; i < labelListA.Count; i++){
			labelListA[i].font = null;
			labelListA[i].font = PixelAzureFont;
			labelListA[i].fontSharedMaterial = PixelAzureMat;
		}

		for(int i = 0; i < labelListB.Count; i++){
			labelListB[i].font = null;
			labelListB[i].font = halfBoldPixelFont;
			labelListB[i].fontSharedMaterial = halfBoldPixelMat;
		}

		setNormalSprites();
	}

	/// <summary>
	/// The Chinese, Japanese and Korean setters put one font on both lists, so the A/B split that
	/// the default set keeps is lost.
	/// </summary>
	public void setLabelFontChinese(){
		for(int i = 0; i < labelListA.Count; i++){
			labelListA[i].font = null;
			labelListA[i].font = chineseFont;
			labelListA[i].fontSharedMaterial = chineseMat;
		}

		for(int i = 0; i < labelListB.Count; i++){
			labelListB[i].font = null;
			labelListB[i].font = chineseFont;
			labelListB[i].fontSharedMaterial = chineseMat;
		}

		setNormalSprites();
	}

	public void setLabelFontJapanese(){
		for(int i = 0; i < labelListA.Count; i++){
			labelListA[i].font = null;
			labelListA[i].font = japFont;
			labelListA[i].fontSharedMaterial = japMat;
		}

		for(int i = 0; i < labelListB.Count; i++){
			labelListB[i].font = null;
			labelListB[i].font = japFont;
			labelListB[i].fontSharedMaterial = japMat;
		}

		setNormalSprites();
	}

	public void setLabelFontKorean(){
		for(int i = 0; i < labelListA.Count; i++){
			labelListA[i].font = null;
			labelListA[i].font = koreanFont;
			labelListA[i].fontSharedMaterial = koreanMat;
		}

		for(int i = 0; i < labelListB.Count; i++){
			labelListB[i].font = null;
			labelListB[i].font = koreanFont;
			labelListB[i].fontSharedMaterial = koreanMat;
		}

		// Korean is the only language that also swaps the danger and defend sprites.
		setKoreanSprites();
	}

	/// <summary>
	/// Handles diffLabel apart from the lists because its default font is the outlined half-bold
	/// variant. It rereads the language index, so it can run without setLabelsText.
	/// </summary>
	public void checkDiffLabel(){
		int lngIter = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);

		if(lngIter == Game.LANG_CHINESE_S || lngIter == Game.LANG_CHINESE_T){ // check to change fonts for chinese
			diffLabel.font = null;
			diffLabel.font = chineseFont;
			diffLabel.fontSharedMaterial = chineseMat;
		}else if(lngIter == Game.LANG_JAPANESE){
			diffLabel.font = null;
			diffLabel.font = japFont;
			diffLabel.fontSharedMaterial = japMat;
		}else if(lngIter == Game.LANG_KOREAN){
			diffLabel.font = null;
			diffLabel.font = koreanFont;
			diffLabel.fontSharedMaterial = koreanMat;
		}else{
			diffLabel.font = null;
			diffLabel.font = halfBoldPixelFontOutline;
			diffLabel.fontSharedMaterial = halfBoldPixelMatOutline;
		}
	}

	/// <summary>
	/// overrideSprite keeps the original sprite in place, so setNormalSprites can undo this by
	/// clearing the override.
	/// </summary>
	public void setKoreanSprites(){
		dangerImg.overrideSprite = dangerKorSprite;
		defendImg.overrideSprite = defendKorSprite;
	}

	public void setNormalSprites(){
		dangerImg.overrideSprite = null;
		defendImg.overrideSprite = null;
	}
}

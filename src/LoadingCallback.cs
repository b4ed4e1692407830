/*
 * Cloud-sync loading overlay. showLoading does nothing once the stored cloud-sync flag is 1;
 * otherwise it picks a message and shows the menu. Through Invoke, the overlay hides itself after
 * 30 seconds. Before a language has been stored, the message follows the device language;
 * afterward it follows the stored language index through getLoadingText. The separate loading
 * block has its own show and hide pair and is also hidden whenever the overlay opens or closes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingCallback : MonoBehaviour {
    public static LoadingCallback Ins;

    public GameObject loadingMenu;
    public GameObject loadingBlock;
    public TextMeshProUGUI loadingTitle;


    void Awake() {
        Ins = this;
    }


    public void showLoadingBlock() {
        loadingBlock.SetActive(true);
    }
    public void hideLoadingBlock() {
        loadingBlock.SetActive(false);
    }


    public void showLoading() {
        // A value of 1 means sync has already finished, so no overlay is shown.
        int _cloudDone = DataManager.Ins.getIntValue(DataManager.KEY_CLOUD_SYNC);
        if (_cloudDone == 1) {
            return;
        }

        hideLoadingBlock();
        // English default, kept when the device language has no listed match.
        string _loadingText = "Loading cloud data";
        int _isLangSet = DataManager.Ins.getIntValue(DataManager.KEY_LANG_SETTED);
        // A stored 0 means no language has been chosen yet, so the device language decides.
        if (_isLangSet == 0) {
            SystemLanguage _curLang = Application.systemLanguage;
            if(_curLang == SystemLanguage.English) {
                _loadingText = "Loading cloud data";
            } else if(_curLang == SystemLanguage.Spanish) {
                _loadingText = "Cargando datos de la nube";
            } else if(_curLang == SystemLanguage.Portuguese) {
                _loadingText = "Carregando dados da nuvem";
            } else if (_curLang == SystemLanguage.French) {
                _loadingText = "Chargement des données de cloud";
            } else if (_curLang == SystemLanguage.German) {
                _loadingText = "Clouddaten laden";
            } else if (_curLang == SystemLanguage.ChineseSimplified) {
                _loadingText = "加载云数据";
            } else if (_curLang == SystemLanguage.ChineseTraditional) {
                _loadingText = "加載雲數據";
            } else if (_curLang == SystemLanguage.Korean) {
                _loadingText = "클라우드 데이터로드 중";
            } else if(_curLang == SystemLanguage.Japanese) {
                _loadingText = "クラウドデータの読み込み";
            }
        } else {
            int _curLangIter = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);
            _loadingText = getLoadingText(_curLangIter);
        }
        loadingMenu.SetActive(true);
        loadingTitle.text = _loadingText;
        // Timed fallback: hideLoading is looked up by name and runs after 30 s, so this string
        // must match the method name.
        Invoke("hideLoading", 30f);
    }
    public void hideLoading(){
        hideLoadingBlock();
        loadingMenu.SetActive(false);
    }


    /// <summary>
    /// Maps a stored language constant to the same messages as the device-language branch; unknown
    /// values keep the English default.
    /// </summary>
    public string getLoadingText(int _val) {
        string _returnString = "Loading cloud data";
        switch (_val) {
            case Game.LANG_ENGLISH: _returnString = "Loading cloud data"; break;
            case Game.LANG_SPANISH: _returnString = "Cargando datos de la nube"; break;
            case Game.LANG_PORTUGUES: _returnString = "Carregando dados da nuvem"; break;
            case Game.LANG_FRANCAIS: _returnString = "Chargement des données de cloud"; break;
            case Game.LANG_DEUTSCH: _returnString = "Clouddaten laden"; break;
            case Game.LANG_CHINESE_S: _returnString = "加载云数据"; break;
            case Game.LANG_CHINESE_T: _returnString = "加載雲數據"; break;
            case Game.LANG_KOREAN: _returnString = "클라우드 데이터로드 중"; break;
            case Game.LANG_JAPANESE: _returnString = "クラウドデータの読み込み"; break;
            default:
                break;
        }
        return _returnString;
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LocalizationData
{
	public LocalizationItem[] items;
}

[Serializable]
public class LocalizationItem
{
	public string key;
	public string value;
}

public class LocalizationManager : MonoBehaviour {
	public static LocalizationManager Ins;

	/// <summary>
	/// Null until LoadLocalizedText runs, so GetLocalizedValue must not be called before that.
	/// </summary>
	private Dictionary<string, string> localizedText;
	private bool isReady = false;

	private string missingTextString = "Localized text not found";

	private string filePath;
	private bool androidFileLoaded = false;

	/// <summary>
	/// The first instance is kept and later ones destroy their own GameObject.
	/// </summary>
	void Awake(){
		if(Ins == null){
			Ins = this;
		}else if(Ins != this){
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Builds a jar URL into the APK's assets folder, so this path form only works for files
	/// bundled in an Android build.
	/// </summary>
	public IEnumerator loadFileAndroid(string _fileName){
		string filePath = "jar:file://" + Application.dataPath + "!/assets/" + _fileName;
		WWW www = new WWW(filePath);
		yield return www;

		// A load error is logged and nothing is parsed: the labels keep the text they have.
		if(!string.IsNullOrEmpty(www.error)){
            Debug.LogError("Can't read");
            www.Dispose();
            yield break;
        }

        string dataAsJson = www.text;
        www.Dispose();
        parseData(dataAsJson);
		// isReady is never reset, so after the first successful load it stays true during later
		// reloads.
		isReady = true;
		// Labels are refreshed only after the new table is filled.
		LocalizationLabels.Ins.setLabelsText();
	}

	/// <summary>
	/// Stops a load still running and replaces the dictionary before loading, so GetLocalizedValue
	/// sees an empty table until the coroutine finishes.
	/// </summary>
	public void LoadLocalizedText(string fileName){
		StopAllCoroutines();
		localizedText = new Dictionary<string, string>();
		StartCoroutine(loadFileAndroid(fileName));
	}

	public void parseData(string _data){
        // Expects an object with an items array, for example {"items":[{"key":"k","value":"v"}]}.
        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(_data);

		for(int i = 0; i < loadedData.items.Length; i++){
			// Dictionary.Add throws on a duplicate key, so each key may appear only once per file.
			localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
		}
	}

	/// <summary>
	/// Unknown keys return the fixed placeholder text instead of throwing.
	/// </summary>
	public string GetLocalizedValue(string key){
		string result = missingTextString;
		if(localizedText.ContainsKey(key)){
			result = localizedText[key];
		}

		return result;
	}

	public bool GetIsReady(){
		return isReady;
	}
	
}

/*
 * Keeps one persistent instance that loads an XML table of translated strings into _languageDb.
 * Keys run from TRANS_0 to TRANS_n, and each value comes from the attribute named after the
 * current language. The language is the saved CurrentLanguage if there is one, else the system
 * language. It falls back to English when the choice is not in the supported list. Other scripts
 * read _languageDb through the static instance. ChangeLanguage only saves a choice; it does not
 * reload _languageDb or raise _languageChange.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;		//XML소프트웨어 라이브러리 가져오기

public class LanguageDataLoad : MonoBehaviour {
	
	public TextAsset LanguageData;
	public int _lastTextIdNum;
	
	
	
	public static LanguageDataLoad _languageDataLoad;
	public delegate void LanguageChange();
	public static event LanguageChange _languageChange;
	
	public Dictionary<string,string> _languageDb = new Dictionary<string, string>();
	/// <summary>
	/// These names must match both the attribute names in the XML and the
	/// Application.systemLanguage names they are compared with.
	/// </summary>
	private List<string> _languageKind = new List<string>(new string[]{"English", "Korean", "Japanese", "Spanish", "Italian", "German", "French", "Portuguese", "ChineseTraditional", "Russian", "Finnish", "Czech"});
	
	private string _currentLanguage;
	
	void Awake(){
		// A second copy, for example from a scene loaded again, destroys itself so only the first
		// instance stays.
		if(_languageDataLoad != null && _languageDataLoad != this){
			Destroy(this.gameObject);
			
		}else{
			DontDestroyOnLoad(transform.gameObject);
			_languageDataLoad = this;
			
			if(PlayerPrefs.HasKey("CurrentLanguage")){
				_currentLanguage = PlayerPrefs.GetString("CurrentLanguage");
			}else{
				_currentLanguage = Application.systemLanguage.ToString();
				IsLanguageSupport();
			}
			
			IsLanguageSupport();
			
			// The loop stops below _lastTextIdNum, so adding one includes the configured highest
			// id; with 40, TRANS_0 through TRANS_40 are read.
			_lastTextIdNum += 1;
			
			LanguageDataRead(LanguageData, _currentLanguage);
		}
	}
	
	// Use this for initialization
	void Start () {	
	}
	
	public void LanguageDataRead(TextAsset _languageData, string _languageId){
		XmlDocument _xmlDocument = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the XML are not fetched.
		_xmlDocument.XmlResolver = null;
		_xmlDocument.LoadXml(_languageData.text);
		for(int i=0; i < _lastTextIdNum; i++){
			string _keyvalue = "/rows/TRANS_" + i.ToString();
			XmlNodeList _itemList = _xmlDocument.SelectNodes(_keyvalue);
			foreach(XmlNode itemNode in _itemList){
				// Dictionary.Add throws on a repeated key, so a repeated TRANS_ row or a second
				// call on the same instance fails. A row lacking the language attribute throws a
				// NullReferenceException.
				_languageDb.Add("TRANS_"+ i, itemNode.Attributes[_languageId].Value);
				
			}
		}
	}
	
	void IsLanguageSupport(){
		bool _support = false;
		for(int i=0; i < _languageKind.Count; i++){
			if(_currentLanguage == _languageKind[i]) _support = true;
		}
		// Any name not in _languageKind falls back to English.
		if(_support == false) _currentLanguage = "English";
	}
		
	/// <summary>
	/// Maps two-letter codes to the language names used as XML attributes; an unknown code changes
	/// nothing.
	/// </summary>
	void ChangeLanguage(string _cord){
		Debug.Log(_cord);
		switch(_cord){
		case "en":
			PlayerPrefs.SetString("CurrentLanguage", "English");	
			break;
		case "kr":
			PlayerPrefs.SetString("CurrentLanguage", "Korean");	
			break;
		case "jp":
			PlayerPrefs.SetString("CurrentLanguage", "Japanese");	
			break;
		case "es":
			PlayerPrefs.SetString("CurrentLanguage", "Spanish");	
			break;
		case "it":
			PlayerPrefs.SetString("CurrentLanguage", "Italian");	
			break;
		case "de":
			PlayerPrefs.SetString("CurrentLanguage", "German");	
			break;
		case "fr":
			PlayerPrefs.SetString("CurrentLanguage", "French");	
			break;
		case "pt":
			PlayerPrefs.SetString("CurrentLanguage", "Portuguese");	
			break;
		case "ch":
			PlayerPrefs.SetString("CurrentLanguage", "ChineseTraditional");	
			break;
		case "ru":
			PlayerPrefs.SetString("CurrentLanguage", "Russian");	
			break;
		case "fi":
			PlayerPrefs.SetString("CurrentLanguage", "Finnish");	
			break;
		case "cz":
			PlayerPrefs.SetString("CurrentLanguage", "Czech");	
			break;
		}
	}
	
}

using UnityEngine;

public class LanguageMgr : MonoBehaviour {
	
	public string _textId;
	private UILabel _uiLabel;
	
	// Use this for initialization
	void Start () {
		_uiLabel = this.gameObject.GetComponent<UILabel>();
		
		// Subscribes to the static event; OnDestroy unsubscribes.
		LanguageDataLoad._languageChange += ChangeLanguage;
		
		ChangeLanguage();
	}
	
	void OnDestroy(){
		LanguageDataLoad._languageChange -= ChangeLanguage;
	}
	
	void ChangeLanguage(){
		// Throws KeyNotFoundException if _textId was not loaded.
		_uiLabel.text = LanguageDataLoad._languageDataLoad._languageDb[_textId];
	}
}

/*
 * Drives an options screen. On Start it shows the stored CsCode, enables the coupon button on
 * Android, and fills the build-version and unit-limit labels. The other methods build a mail link,
 * open a store page, step the unit limit and load the GameDataSave scene. The unit limit lives in
 * PlayerPrefs under UnitLimitCount and is shown again after each change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionMgr : MonoBehaviour {

	public UILabel 			_labelCsCode;
	public GameObject 		_bnPurchaseRestore;
	public GameObject 		_bnCouponEnter;

	int 					_unitLimitCount;
	/// <summary>
	/// Bounds for the unit limit: index 0 is the lowest value UnitLimitCountChange allows and index
	/// 2 the highest.
	/// </summary>
	int[] 					_unitLimitAll = {100,200,300};

	void Start () {
		_labelCsCode.text = PlayerPrefs.GetString("CsCode");

		if(Application.platform == RuntimePlatform.Android){
			_bnCouponEnter.SetActive(true);
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
		
		}
	
		ShowBuildVersions();
		UnitLimitCountCall();
	}
	

	void CreditsMailto(){
		string clientInformation = "ralrorio.studio@gmail.com";
		string _subjectEscaped = string.Empty;
		
		if(Application.platform == RuntimePlatform.Android){
			_subjectEscaped = MyEscapeURL("[To RalroRio(hwh2a)]..");
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			_subjectEscaped = MyEscapeURL("[To RalroRio(hwh2i)]..");
		}

		string _bodyEscaped = MyEscapeURL(string.Empty);
	
		// On platforms other than Android and iPhone the subject stays empty.
		Application.OpenURL("mailto:" + clientInformation +"?subject=" + _subjectEscaped + "&body=" + _bodyEscaped);
	}
	
	string MyEscapeURL(string url){
		// EscapeURL writes spaces as '+', which a mail link keeps as a literal plus, so each '+'
		// becomes %20. A real '+' in the input is already encoded as %2B and is untouched.
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	void GoMoreGame(){
		if(Application.platform == RuntimePlatform.Android){
			string _url = "market://search?q=pub:RalroRio Studio";
			AndroidNativeUtility.OpenAppRatingPage(_url);
			
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			Application.OpenURL("http://appstore.com/obrilin");
		}


	}

	void ShowBuildVersions(){
		string _versionCode = Application.version;
		UILabel _thisLabel = GameObject.Find("Label_BuildVersions").GetComponent<UILabel>();
		_thisLabel.text = "V." + _versionCode;
	}

	void UnitLimitCountCall(){
		// GetInt returns 0 when the key is missing, so a fresh install shows 0 until the limit is
		// first stepped.
		_unitLimitCount = PlayerPrefs.GetInt("UnitLimitCount");
		
		GameObject.Find("Label_UnitLimitOptionCount").GetComponent<UILabel>().text = _unitLimitCount.ToString();
	}

	/// <summary>
	/// Steps the limit by 100 for +1 or -1 within 100..300, and other values only refresh the
	/// label. From a stored 0, +1 gives 100, while -1 is refused because 0 is not above 100.
	/// </summary>
	void UnitLimitCountChange(int _value){
		if(_value == 1){
			if(_unitLimitCount < _unitLimitAll[2]){
				_unitLimitCount += 100;
				PlayerPrefs.SetInt("UnitLimitCount",_unitLimitCount);
			}
		}else if(_value == -1){
			if(_unitLimitCount > _unitLimitAll[0]){
				_unitLimitCount -= 100;
				PlayerPrefs.SetInt("UnitLimitCount",_unitLimitCount);
			}
		}

		UnitLimitCountCall();
	}

	void GoGameDataSave(){
		SceneManager.LoadScene("GameDataSave");
	}
}

/*
 * Picks the next loading step once system data is flagged ready. On the first run (ShowIntro is 0
 * or unset) it sets ShowIntro to 1 and enables the intro PreLoading; otherwise it enables the main
 * one. At start it also spawns a random hero model.
 */
using UnityEngine;

public class LoginMgr : MonoBehaviour {

	public static LoginMgr _loginMgr;

	public GameObject _preLoadingIntro;
	public GameObject _preLoadingMain;
	public bool _onSystemData;
	
	// Use this for initialization
	void Awake () {
		_loginMgr = this;
		_onSystemData = false;
	}
	
	// Use this for initialization
	void Start () {
		HeroObjCopy();
	}
	
	public void GoNextScene(){
		
		// _onSystemData is reset in Awake, so GoNextScene does nothing until another script sets
		// it true.
		if(_onSystemData){
			if(0 == PlayerPrefs.GetInt("ShowIntro")){
				PlayerPrefs.SetInt("ShowIntro", 1);
				GoIntro();
			}else{
				GoMain();
			}	
		}
		
	}
	
	void GoMain(){
		_preLoadingMain.GetComponent<PreLoading>().enabled = true;
	}
	
	void GoIntro(){
		_preLoadingIntro.GetComponent<PreLoading>().enabled = true;
	}
	
	void HeroObjCopy(){
		// The int overload of Random.Range excludes the upper bound, giving 0 to 8, so
		// ObjectLink._object needs at least nine entries.
		int _heroNum = Random.Range(0,9);
		ObjectLink _objectLink = GameObject.Find("HeroObjLink").GetComponent<ObjectLink>();
		GameObject _cloneObj = (GameObject)Instantiate(_objectLink._object[_heroNum]);
		_cloneObj.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		_cloneObj.transform.localPosition = new Vector3(0f, 0.05f, 0f);
		
		Debug.Log("KKK");
	}
	
}

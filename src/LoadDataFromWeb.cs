/*
 * Downloads either the version file or the state data file with WWW and reports the result to the
 * InstallMgr object by SendMessage. The _what argument picks the success message: 0 sends
 * CheckStateDataVersion and 1 sends NewStateDateSave, each with the downloaded text. A timeout, or
 * text without "?xml" at the expected place, sends NotReadStateData instead.
 */
using UnityEngine;
using System.Collections;

public class LoadDataFromWeb : MonoBehaviour {

	public string _versionPath = "https://data.example/LoadData_Version.txt";
	public string _dataPath = "https://data.example/LoadData_State.txt";
	

	
	private string _dataText;
	public float timeOut = 3;
		
	private string _loadLog;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void StartCheckDataVersion(){
		StartCoroutine(DataLoadTimeOut(_versionPath,0));
	}

	void ReadStateDataFromWeb(){
		StartCoroutine(DataLoadTimeOut(_dataPath,1)); 
	}
	
	IEnumerator DataLoadTimeOut(string _path, int _what){
		WWW www =  new WWW(_path);
		float timer = 0f;
		bool failed = false;
		
		while(!www.isDone){
			// The timer adds Time.deltaTime, so the limit (3 seconds by default) counts scaled
			// game time, checked once per frame.
			if(timer > timeOut){
				failed = true;
				break;
			}
			
			timer += Time.deltaTime;
			yield return null;	
		}
		if(failed){
			Debug.Log(www.error);
			Debug.Log("다운로드 실패");
			www.Dispose();
			_loadLog = "다운로드 실패";
			GameObject.Find("InstallMgr").SendMessage("NotReadStateData");
		}else{
			_dataText = www.text;	
			int _checkStr = _dataText.IndexOf("?xml");
			// Accepts the text only when "?xml" begins at the second character, as in text
			// starting "<?xml". Any other position, or none, is treated as a failed download.
			if(_checkStr == 1){
				Debug.Log("다운로드 성공");	
				_loadLog = _dataText;
				if(_what == 0){
					GameObject.Find("InstallMgr").SendMessage("CheckStateDataVersion",_dataText);
				}else if(_what == 1){
					GameObject.Find("InstallMgr").SendMessage("NewStateDateSave",_dataText);	
				}
				
			}else{
				Debug.Log("파일 없음. 다운로드 실패");	
				_loadLog = "파일 없음. 다운로드 실패";
				GameObject.Find("InstallMgr").SendMessage("NotReadStateData");
			}
			
		}
	}
	
	
}

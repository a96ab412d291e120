/*
 * On Start, downloads a post list from path with a timeout, forwards it to PostMgr's CallPost when
 * the text looks like XML, and records the outcome in _loadLog. DataLoad is a simpler variant with
 * no timeout or forwarding.
 */
using System;
using System.Collections;
using UnityEngine;

public class PostDataFromWeb : MonoBehaviour

{
	string 				_dataText;
	string 				_loadLog;

	public string path = "https://files.example/s/placeholder/PostData_WHH2.txt?dl=1";

	public float timeOut = 5.0F;

	void Start () 
	{
		StartCoroutine(DataLoadTimeOut());
	}

	IEnumerator DataLoad() {
		WWW www = new WWW(path);
		yield return www;
		
		if(www.error != null){
			Debug.Log(www.error);
			Debug.Log("네트워크에 연결할 수 없습니다.");
			
		}else{
			_dataText = www.text;
		}
	}

	IEnumerator DataLoadTimeOut()
	{
		
		WWW www = new WWW(path);
		float timer = 0f;
		bool failed = false;
		while (!www.isDone)
		{
			// timer sums frame times, so the download is dropped once more than timeOut seconds
			// pass without isDone.
			if (timer > timeOut)
			{
				failed = true;
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
		if (failed)
		{
			Debug.Log(www.error);
			Debug.Log("다운로드 실패");
			www.Dispose();
			_loadLog = "다운로드 실패";
		}
		else
		{
			_dataText = www.text;
			int _checkNum = _dataText.IndexOf("?xml");
			// Index 1 is where '?xml' sits when the text begins with '<?xml'. Any other position,
			// or none (-1), is treated as a missing file.
			if(_checkNum == 1){
			Debug.Log("다운로드 성공");
			_loadLog = _dataText;
			PostMgr._postMgr.SendMessage("CallPost", _dataText);
			}else{
				Debug.Log("파일 없음. 다운로드 실패");
				_loadLog = "파일 없음. 다운로드 실패";
			}
		}
	}
}

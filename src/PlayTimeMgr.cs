/*
 * Tracks time away from the app. The last-play time is saved to PlayerPrefs when focus is lost and
 * once a minute, and on regaining focus the minutes since then go to SystemMgr and ConquestMgr.
 * Start calls the focus handler itself so the first launch is counted too.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayTimeMgr : MonoBehaviour {

	float				_delayTime;
	float 				_chargeTime;

	void Start () {
		OnApplicationFocus(true);
		StartCoroutine(PlayTimeSave());
	}


	void OnApplicationFocus(bool focusStatus){
		if(focusStatus){
			CountSystemTimeDelay();

			Debug.Log("Focus");
		}else if(!focusStatus){
			SaveCurrentSystemTime();
			Debug.Log("Not Focus");
		}

	}

	public void CountSystemTimeDelay () {

		string _lastPlayTime = PlayerPrefs.GetString("LastPlayTime");

		// With no saved time, as on a first run, nothing is credited and the current time is just
		// stored.
		if(string.IsNullOrEmpty(_lastPlayTime)){
			SaveCurrentSystemTime();
			return;
		}

		DateTime _time = System.Convert.ToDateTime(_lastPlayTime);


		DateTime _nowTime = System.DateTime.Now;

		_delayTime = (float)(_nowTime - _time).TotalMinutes;
		

		// Capped at 2880 minutes, so an absence of three days is credited as two.
		if(_delayTime > 2880.0f){
			_delayTime = 2880.0f;
		}
		Debug.Log("delayTime is "+ _delayTime.ToString());

		SystemMgr._systemMgr.SubmitDelayTimeGold(_delayTime);
		ConquestMgr._conquestMgr.SendMessage("SubmitDelayTimeCount", _delayTime);

		SaveCurrentSystemTime();
	}

	public void SaveCurrentSystemTime(){
		string _nowTime = System.DateTime.Now.ToString();

		PlayerPrefs.SetString("LastPlayTime", _nowTime);
	}

	IEnumerator PlayTimeSave () {
		yield return new WaitForSeconds (5.0f);
		
		for(int i=0; i<100; i++){
			yield return new WaitForSeconds(60);
			SaveCurrentSystemTime();

			// Resetting i keeps the loop below 100, so the save repeats every minute for as long
			// as the coroutine runs.
			if(i == 99){
				i = 0;
			}
		}
	}
}

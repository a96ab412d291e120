/*
 * Drives a fill gauge in one of two modes: a countdown timer advanced each frame in Update, or an
 * HP value reduced through HpUpdate. OnEnable resets the gauge to full, and reaching zero can send
 * a named message to a target object.
 */
using UnityEngine;

public class GaugeHpTime : MonoBehaviour {

	public UISprite				_gaugeBar;
	public bool					_isHp;
	public float				_setHp;
	public bool					_isTimer;
	public float				_setTime;

	public bool					_doSendMessage;
	public GameObject			_sendMessageTarget;
	public string				_sendMessage;


	float						_time;		//Timerモード有効時に使用
	bool						_onTimer;

	float						_currentHp; //HPモード時に使用

	//起動時設定
	void Start () {
	    
	}

	//オブジェクトアクティブ時設定
	void OnEnable(){
		_gaugeBar.fillAmount = 1;
		_currentHp = _setHp;
		_time = _setTime;

		if(_isTimer){
			_onTimer = true;
		}
	}

	//HPバー減少な
	private void HpUpdate(float _vlaue){
		//HPモード
		_currentHp -= _vlaue;
		_gaugeBar.fillAmount = _currentHp / _setHp;
		
		if(_currentHp <= 0 && _doSendMessage){
			_sendMessageTarget.SendMessage(_sendMessage);
		}
	}
	
	//毎フレーム
	void Update () {
		if(_onTimer){
			_time -= Time.deltaTime;
			// Fill is the fraction of time remaining, e.g. 2.5 s left of a 10 s setting gives
			// 0.25.
			_gaugeBar.fillAmount = _time / _setTime;

			if(_time <= 0){
				//Timerモード時
				_onTimer = false;

				if(_doSendMessage){
					_sendMessageTarget.SendMessage(_sendMessage);
				}
			}
		}
	}
}

/*
 * Moves the object right and left with Translate (in its own space) while checking localPosition.x
 * against _maxX and _minX, pausing _pauseTime seconds at each end, and can start an Animator state
 * on startup.
 */
using UnityEngine;

public class MoveLoop : MonoBehaviour {
	
	public float		_maxX;
	public float 		_minX;
	public float 		_speed;
	public bool			_isAnimation;
	public string		_aniName;
	public float 		_pauseTime;

	bool				_moveUp;
	bool				_moveDown;
	bool				_movePause;
	float				_waitTime; 

	void Start(){
		_moveUp = true;

		if(_isAnimation){
			gameObject.GetComponent<Animator>().Play(_aniName);
		}

	}


	void Update () {
	
		if(_moveUp && !_movePause){
			transform.Translate(Vector3.right * Time.deltaTime * _speed);
			if(transform.localPosition.x >= _maxX){
				_moveUp = false;
				_moveDown = true;
				// Reaching an end flips direction and arms the pause. The pause block below starts
				// counting down in the same frame, so movement resumes after about _pauseTime
				// seconds.
				_waitTime = _pauseTime;
				_movePause = true;
			}
		}

		if(_moveDown && !_movePause){
			transform.Translate(Vector3.left * Time.deltaTime * _speed);
			if(transform.localPosition.x <= _minX){
				_moveUp = true;
				_moveDown = false;
				_waitTime = _pauseTime;
				_movePause = true;
			}
		}

		if(_movePause){
			_waitTime = _waitTime - Time.deltaTime;
			if(_waitTime <= 0){
				_movePause = false;
			}
		}
	
	}

}

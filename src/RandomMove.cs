/*
 * Wanders the object within a rectangle. After a random 0.5-1.5 second pause, RandomTarget picks a
 * point between TopPosObj and EndPosObj on x and z at height 0. Update then lerps there while
 * facing a helper object placed on the target, and starts the next pause on arrival.
 */
using UnityEngine;
using System.Collections;

public class RandomMove : MonoBehaviour {
	public Vector3			_homePos;
	public Vector3			_targetPos;
	public float			_speed;
	bool 					_isMove;
	float					_i;

	GameObject				_topPosObj;
	GameObject				_endPosObj;
	GameObject				_targetObj;

	void Start () {
		_topPosObj = GameObject.Find("TopPosObj");
		_endPosObj = GameObject.Find("EndPosObj");

		// Empty helper object that serves only as the LookAt point.
		_targetObj = new GameObject();

		StartCoroutine(RandomTarget());
	
	}
	
	void Update () {
		if(_isMove){
			// _i is the lerp fraction from 0 to 1, so a _speed of 0.05 takes 20 seconds and 0.1
			// takes 10, whatever the distance.
			_i += Time.deltaTime * _speed;
			transform.position = Vector3.Lerp(_homePos, _targetPos, _i);
			transform.LookAt(_targetObj.transform);
			if(_i >= 1.0f){
				_isMove = false;
				_i = 0;

				StartCoroutine(RandomTarget());
			}
		}
	}

	IEnumerator RandomTarget() {
		float _delay = Random.Range(0.5f, 1.5f);

		yield return new WaitForSeconds(_delay);
		_homePos = transform.position;
		
		float _randomX = Random.Range(_topPosObj.transform.position.x, _endPosObj.transform.position.x);
		float _randomZ = Random.Range(_topPosObj.transform.position.z, _endPosObj.transform.position.z);
		
		_targetPos = new Vector3(_randomX,0,_randomZ);
		_targetObj.transform.position = _targetPos;

		_speed = Random.Range(0.05f, 0.1f);

		_isMove = true;
	}

}

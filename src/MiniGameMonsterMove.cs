using UnityEngine;

/// <summary>
/// Walks a mini-game monster toward the hero in the middle, the way its scale faces, until StopMove.
/// </summary>
public class MiniGameMonsterMove : MonoBehaviour {

	public float _speed;

	bool _isMove = true;

	void Update () {
		if(_isMove){
			transform.localPosition += Vector3.right * transform.localScale.x * _speed * Time.deltaTime;
		}
	}

	void StopMove(){
		_isMove = false;
	}
}

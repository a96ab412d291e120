/*
 * On a TweenStart message, snaps the target (this object if none is set) to its TweenScale
 * from-scale and replays that tween from the beginning.
 */
using UnityEngine;

public class ObjTweenScale : MonoBehaviour {
	public GameObject _target;

	void Start () {
		if(_target == null){
			_target = gameObject;
		}
	}

	void TweenStart(){
		_target.transform.localScale = _target.GetComponent<TweenScale>().from;
		_target.SendMessage("ResetToBeginning");
		_target.SendMessage("Play");
	}
}

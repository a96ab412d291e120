/*
 * Loops an Animator between Walk for a random 2-3 seconds and Attack for 2 seconds. Each cycle
 * starts a new coroutine at its end, so the loop runs until the object stops.
 */
using UnityEngine;
using System.Collections;

public class RandomAnimation : MonoBehaviour {

	Animator				_thisAnimator;

	string					_aniA = "Walk";
	string					_aniB = "Attack";

	void Start () {
		_thisAnimator = GetComponent<Animator>();
		StartCoroutine(RandomAniStart());
	}

	IEnumerator RandomAniStart(){
		float _randomTime = Random.Range(2.0f, 3.0f);

		_thisAnimator.Play(_aniA);

		yield return new WaitForSeconds(_randomTime);

		_thisAnimator.Play(_aniB);

		yield return new WaitForSeconds(2.0f);

		StartCoroutine(RandomAniStart());
	}
}

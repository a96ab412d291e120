/*
 * Runs each worker through an endless cycle. It picks one of ten mine objects at random, walks to
 * it, attacks it and waits, then walks back toward the world origin and starts over from where it
 * stops. FixedUpdate moves the worker by interpolating with _i from _homePos to _targetPos.
 * Coroutines switch the _isMove and _isHome flags and the animations between legs. A separate loop
 * asks the system manager for a hero effect every 2–6 seconds. _aniName needs at least three
 * clips: index 0 while waiting, 1 outbound and 2 homebound.
 */
using UnityEngine;
using System.Collections;

public class WorkerMove : MonoBehaviour
{
	public Animator _heroAnimator;
	public GameObject _heroSkin;
	public Vector3 _homePos;
	public Vector3 _targetPos;
	public float _speed;
	public float _attackTime;
	public string[] _aniName;
	bool _isMove;
	bool _isHome;
	/// <summary>
	/// Interpolation progress for the current leg. With speed 0.5 and a fixed step of 0.02 s, it
	/// gains 0.01 per step, so a leg takes 100 steps.
	/// </summary>
	float _i;

	/// <summary>
	/// Empty object parked at each leg's destination and used only as the LookAt target.
	/// </summary>
	GameObject _targetObj;

	GameObject _monsterObj;
	Animator _monsterAnimator;

	void Start ()
	{
		_attackTime = SystemFormulaMgr._systemFormulaMgr.WorkerAttackTime ();
		// Each leg draws a fresh speed up to 0.02 above the formula speed, so workers drift apart.
		_speed = Random.Range (CallMoveSpeed (), CallMoveSpeed () + 0.02f);
		_targetObj = new GameObject();
		_targetObj.name = "TargetObj";
		_targetObj.transform.parent = GameObject.Find ("TargetGroup").transform;

		_heroSkin.GetComponent<SkinnedMeshRenderer>().material = SystemMgr._systemMgr.HeroMaterial ();

		RandomTarget ();
		StartCoroutine (RandomSubmit ());
	}

	float CallMoveSpeed ()
	{
		return SystemFormulaMgr._systemFormulaMgr.WorkerMoveSpeed ();
	}

	void FixedUpdate ()
	{
		if (_isMove && !_isHome) {
			_i += Time.deltaTime * _speed;
			// The outbound end tracks the monster's live position every step, while the look
			// target stays where the monster was at the start.
			_targetPos = _monsterObj.transform.position;
			transform.position = Vector3.Lerp (_homePos, _targetPos, _i);
			transform.LookAt (_targetObj.transform);
			
			if (_i >= 1) {
				_isMove = false;
				_i = 0;
				StartCoroutine (HeroAttack ());	//엔젤몬 공격 시작
			}
		}

		if (_isMove && _isHome) {
			_i += Time.deltaTime * _speed;
			transform.position = Vector3.Lerp (_homePos, _targetPos, _i);
			transform.LookAt (_targetObj.transform);

			// The homeward leg ends at 90% of the way, so the worker stops short of the origin and
			// the next leg starts from there.
			if (_i >= 0.9f) {
				_isMove = false;
				_i = 0;
				StartCoroutine (ArriveHome ());	//엔젤몬 집도착
			}
		}
	
	}

	IEnumerator ArriveHome ()
	{
		SystemMgr._systemMgr.SubmitArriveHomeWorker ();
		_heroAnimator.Play (_aniName[0]);
		float _delay = Random.Range (0.5f, 1.5f);
		yield return new WaitForSeconds (_delay);

		RandomTarget ();
		_speed = Random.Range (CallMoveSpeed (), CallMoveSpeed () + 0.02f);
	}

	void RandomTarget ()
	{
		// The current position becomes the new start, and Random.Range(0, 10) picks one of
		// MineObj_0 through MineObj_9.
		_homePos = transform.position;
		int random = Random.Range (0, 10);
		_monsterObj = GameObject.Find ("MineObj_" + random);
		_targetPos = _monsterObj.transform.position;
		_targetObj.transform.position = _targetPos;
		_isHome = false;
		_isMove = true;
		_heroAnimator.Play (_aniName[1]);
	}

	IEnumerator HeroAttack ()
	{
		_heroAnimator.Play (_aniName[0]);
		_monsterObj.SendMessage ("TweenStart");
		_attackTime = SystemFormulaMgr._systemFormulaMgr.WorkerAttackTime();
		// The attack time is fetched again before each wait, so formula changes take effect on the
		// next attack.
		yield return new WaitForSeconds (_attackTime);
		StartCoroutine (GoHome ());
		_speed = Random.Range (CallMoveSpeed (), CallMoveSpeed () + 0.02f);
	}

	IEnumerator GoHome ()
	{
		_heroAnimator.Play (_aniName[0]);
		float _delay = Random.Range (0.5f, 1.5f);
		yield return new WaitForSeconds (_delay);

		_homePos = transform.position;
		// The homeward leg always aims at the world origin.
		_targetPos = Vector3.zero;
		_targetObj.transform.position = _targetPos;
		_isHome = true;
		_isMove = true;
		_heroAnimator.Play (_aniName[2]);
	}

	IEnumerator RandomSubmit ()
	{
		
		float _random = Random.Range (2f,6f);
		
		yield return new WaitForSeconds (_random);
		
		SystemMgr._systemMgr.FxSubmitHero (gameObject,(int)_random);
		StartCoroutine (RandomSubmit ());
	}

}

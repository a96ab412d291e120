/*
 * Runs one hero's endless round trip: it spawns a monster at a spot from SystemMgr, walks toward
 * it, plays the attack while the monster fights and dies, then walks back toward the world origin
 * and starts again after a random pause. Control passes RandomTarget → FixedUpdate outbound leg →
 * HeroAttack → GoHome → FixedUpdate return leg → ArriveHome → RandomTarget. The _isMove and
 * _isHome flags pick which leg FixedUpdate runs. The _i progress value is shared by both legs.
 * Separately, RandomSubmit keeps reporting gold every few seconds for as long as the hero exists.
 */
using UnityEngine;
using System.Collections;
using System;

public class HeroMove : MonoBehaviour
{

    public Animator _heroAnimator;
    public GameObject _heroSkin;
    public GameObject _fxHit;


    /// <summary>
    /// Start of the current leg; reset to the hero's own position before each leg, so every Lerp
    /// starts from where the hero stands.
    /// </summary>
    public Vector3 _homePos;
    public Vector3 _targetPos;
    public float _speed;
    public float _attackTime;
    public string[] _aniName;

    private bool _isMove;

    private bool _isHome;
    /// <summary>
    /// Lerp progress of the current leg, from 0 upward; reset to 0 when a leg ends.
    /// </summary>
    private float _i;

    /// <summary>
    /// Empty helper object the hero faces; it stays at the leg's destination point even while
    /// _targetPos follows a moving monster.
    /// </summary>
    private GameObject _targetObj;
    private GameObject _monsterObj;
    private Animator _monsterAnimator;

    void Start()
    {
        _attackTime = SystemFormulaMgr._systemFormulaMgr.HeroAttackTime();
        // Speed is drawn from [base, base + 0.02], so heroes sharing one base speed still move
        // slightly out of step.
        _speed = UnityEngine.Random.Range(CallMoveSpeed(), CallMoveSpeed() + 0.02f);
        _targetObj = new GameObject();
        _targetObj.name = "TargetObj";
        _targetObj.transform.parent = GameObject.Find("TargetGroup").transform;
        _heroSkin.GetComponent<SkinnedMeshRenderer>().material = SystemMgr._systemMgr.HeroMaterial();
        // Must run after _targetObj exists, because it moves that object and spawns the first
        // monster there.
        RandomTarget();

        StartCoroutine(RandomSubmit());
    }

    private float CallMoveSpeed()
    {
        return SystemFormulaMgr._systemFormulaMgr.HeroMoveSpeed();
    }


    void FixedUpdate()
    {
        if (_isMove == true && _isHome == false)
        {
            // In FixedUpdate, Time.deltaTime is the fixed step. For example, speed 0.5 with a 0.02
            // s step adds 0.01 per step, so the 0.88 stop is reached after 88 steps.
            _i += Time.deltaTime * _speed;
            // The end point tracks the monster each step, so a moving monster stays the
            // destination.
            _targetPos = _monsterObj.transform.position;
            transform.position = Vector3.Lerp(_homePos, _targetPos, _i);
            transform.LookAt(_targetObj.transform);
            // Stopping at 88% of the way leaves the hero short of the monster rather than on top
            // of it.
            if (_i >= 0.88f)
            {
                _isMove = false;
                _i = 0;
                StartCoroutine(HeroAttack());            
            }
        }
        if (_isMove == true && _isHome == true)
        {
            _i += Time.deltaTime * _speed;
            transform.position = Vector3.Lerp(_homePos, _targetPos, _i);
            transform.LookAt(_targetObj.transform);
            // The return leg ends at 90% of the way to the origin.
            if (_i >= 0.9f)
            {
                _isMove = false;
                _i = 0;
                StartCoroutine(ArriveHome());
            }
        }
    }

    IEnumerator ArriveHome()
    {
        SystemMgr._systemMgr.SubmitArriveHomeHero();

        // Plays entry 0 of _aniName during the random wait before the next target.
        _heroAnimator.Play(_aniName[0]);

        float _delay = UnityEngine.Random.Range(0.5f, 1.5f);

        yield return new WaitForSeconds(_delay);

        RandomTarget();

        _speed = UnityEngine.Random.Range(CallMoveSpeed(), CallMoveSpeed() + 0.02f);
    }

 

    void RandomTarget()
    {
        _homePos = this.transform.position;
        _targetPos = SystemMgr._systemMgr.MonsterAppearPosition();
        _targetObj.transform.position = _targetPos;
        _isHome = false;
        _isMove = true;

        _heroAnimator.Play(_aniName[2]);
        
        CallMonster();
    }

    IEnumerator HeroAttack()
    {
        _heroAnimator.Play(_aniName[3]);

        // SendMessage calls MonsterAttack on any component of the monster object that defines it.
        _monsterObj.SendMessage("MonsterAttack");

        yield return new WaitForSeconds(0.1f);

        _monsterAnimator.Play("Monster_Attack");

        _attackTime = SystemFormulaMgr._systemFormulaMgr.HeroAttackTime();

        // Attack length is fetched again for each fight, so changes to the formula apply from the
        // next attack on.
        yield return new WaitForSeconds(_attackTime);

        _monsterAnimator.Play("Monster_Death");

        // Enabling AutoDestroy hands the dead monster's removal to that component.
        _monsterObj.GetComponent<AutoDestroy>().enabled = true;

        StartCoroutine(GoHome());

        _speed = UnityEngine.Random.Range(CallMoveSpeed(), CallMoveSpeed() + 0.02f);
    }
    
    
    IEnumerator GoHome()
    {
        _heroAnimator.Play(_aniName[0]);

        float _delay = UnityEngine.Random.Range(0.5f, 1.5f);
        yield return new WaitForSeconds(_delay);

        _homePos = this.transform.position;
        // Home is always the world origin, not the hero's first position.
        _targetPos = Vector3.zero;
        _targetObj.transform.position = _targetPos;
        _isHome = true;
        _isMove = true;

        _heroAnimator.Play(_aniName[1]);
    }




    void CallMonster()
    {
        GameObject _call = SystemMgr._systemMgr.RandomMonsterCall();

        GameObject _monster = Instantiate(_call) as GameObject;
        _monster.transform.parent = SystemMgr._systemMgr._heroGroup.transform;
        _monster.transform.position = _targetObj.transform.position;

        _monsterObj = _monster;
        _monsterAnimator = _monster.GetComponent<MonsterMove>()._monsterAnimator;
        _monster.transform.LookAt(this.gameObject.transform);
        _monster.SetActive(true);
    }

    public void ShowHitFx()
    {
        _fxHit.SetActive(true);
    }

    IEnumerator RandomSubmit()
    {
        float _random = UnityEngine.Random.Range(2.0f, 6.0f);
        yield return new WaitForSeconds(_random);

        // Half the tap gold with integer division, floored at 1. For example, tap gold 7 gives 3,
        // and tap gold 1 gives 0, raised to 1. The long value is cast to int for the call.
        long _oneSecHeroCountGold = SystemMgr._systemMgr._tapGold / 2;
        if (_oneSecHeroCountGold < 1)
            _oneSecHeroCountGold = 1;
        SystemMgr._systemMgr.FxSubmitHero(this.gameObject, (int)_oneSecHeroCountGold);

        // Restarts itself, giving a report every 2 to 6 seconds.
        StartCoroutine(RandomSubmit());
    }

}

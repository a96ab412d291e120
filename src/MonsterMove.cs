/*
 * Moves a monster by Lerp from its start position toward the world origin, since _targetPos is
 * zero. Each physics step, _i grows by deltaTime times _speed until it reaches _endPoint. Boss
 * monsters start at a random listed position and face Home_Tower. They move faster, stop 85% of
 * the way there and play their attack animation. OnEnable restarts the walk.
 */
using UnityEngine;

public class MonsterMove : MonoBehaviour {
	
	public Animator _monsterAnimator;
	public bool _isBoss;
	public Vector3[] _bossStartPos;
	
	private Vector3 _homePos;
	private Vector3 _targetPos;
	
	private bool _isMove;
	private float _speed = 0.02f;
	private float _endPoint = 1.0f;
	private float _i;			
	
	void Start(){
		_targetPos = Vector3.zero;
		// Non-boss monsters keep this position from Start as their origin, even after being
		// enabled again.
		_homePos = this.transform.position;
		CheckBossMonster();
		_isMove = true;
	}
	
	void OnEnable(){
		CheckBossMonster();
		_isMove = true;
		_i = 0f;
		
	}
	
	void FixedUpdate(){
		if(_isMove){
			// With the defaults (0.02 and 1.0), a normal monster takes 50 seconds to arrive; a
			// boss at 0.5 reaching 0.85 takes 1.7 seconds.
			_i += Time.deltaTime * _speed;
      		transform.position = Vector3.Lerp(_homePos, _targetPos, _i);
			if(_i >= _endPoint){
				_isMove = false;
				_i = 0f;
				
				if(_isBoss){
					BossMonsterAttack();
				}
				
			}
			
		}
		
    }
	
	
	void MonsterAttack(){
		_isMove = false;
	}
	
	void MonsterDeath(){
		
	}
	
	void CheckBossMonster(){
		if(_isBoss){
			int _startPointCord = Random.Range(0, _bossStartPos.Length);
			this.transform.position = _bossStartPos[_startPointCord];
			_homePos = this.transform.position;
			// Faster speed and an earlier stop only for bosses; normal monsters keep the field
			// defaults.
			_speed = 0.5f;
			_endPoint = 0.85f;
			this.transform.LookAt(GameObject.Find("Home_Tower").transform);
			_monsterAnimator.Play("Monster_Walk");
		}		
	}
	
	void BossMonsterAttack(){
		_isMove = false;
		_monsterAnimator.Play("Monster_Attack");
	}
	
	void BossMonsterDeath(){
		_monsterAnimator.Play("Monster_Death");
	}
	
}

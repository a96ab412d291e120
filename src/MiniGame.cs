/*
 * Runs a short hero-versus-monsters game. GameStart begins a chain that spawns monster copies on a
 * random side until the hero dies. MonsterDeath, reached by message name, counts kills. HeroDeath
 * stops the game, clears every Monster-tagged object, and pays gold equal to kills times player
 * level. It saves a new best score and then resets. _onGame gates both spawning and counting, so
 * kills after death add nothing.
 */
using UnityEngine;
using System.Collections;

public class MiniGame : MonoBehaviour {
	
	public bool _onGame;
	public GameObject _heroBox;
	public GameObject _monsterBox;
	public GameObject _bnStart;
	public GameObject _bnClose;
	public GameObject _rewardGroup;
	public GameObject _iconGold;
	public GameObject _fxPosition;
	public GameObject _fxHighScore;
	public GameObject _fxHitLabel;
	public GameObject _fxHeroDeth;
	public Animator _heroAni;
	public UILabel _labelMonDeathCount;
	public UILabel _labelBestScore;
	
	/// <summary>
	/// Loaded from MiniGame_0 in each GameReset, so it reflects any record saved by the previous
	/// round.
	/// </summary>
	private int _highScore;
	private int _monDeathCount;
	
	// Use this for initialization
	void Start () {
		GameReset();
	}
	
	void GameReset(){
		_highScore = PlayerPrefs.GetInt("MiniGame_0");
		BestScoreLabelUpdate();
		
		_fxHighScore.SetActive(false);
		_rewardGroup.SetActive(false);
		_bnClose.SetActive(true);
		_bnStart.SetActive(true);
		_heroBox.SetActive(true);
		
		_monDeathCount = 0;
		MonDeathCountLableUpdate();
	}
	
	void GameStart(){
		_bnClose.SetActive(false);
		_bnStart.SetActive(false);
		
		_onGame = true;
		StartCoroutine(MonsterSpawn());
	}
	
	IEnumerator MonsterSpawn(){
		// Checked again after the wait, because the hero can die while the coroutine is waiting.
		if(_onGame){
			yield return new WaitForSeconds(MonsterSpawnDelayTime());	
			if(_onGame){
				GameObject _clone = (GameObject)Instantiate(_monsterBox);
				_clone.transform.parent = _monsterBox.transform.parent;
				// Gives 0 or 1: 0 spawns at x -500 with normal scale, 1 spawns at x 500 mirrored
				// on x.
				int _coord = Random.Range(0,2);
				if(_coord == 0){
					_clone.transform.localScale = new Vector3(1f, 1f, 1f);
					_clone.transform.localPosition = new Vector3(-500f, 85f, 0f);	
				}else if(_coord == 1){
					_clone.transform.localScale = new Vector3(-1f, 1f, 1f);
					_clone.transform.localPosition = new Vector3(500f, 85f, 0f);	
				}
				_clone.SetActive(true);
			}
			// The coroutine restarts itself instead of looping; once _onGame is false, the next
			// call does nothing and the chain ends.
			StartCoroutine(MonsterSpawn());
		}
	}
	
	/// <summary>
	/// A value of 0 mirrors the hero on x and 1 restores normal scale; other values leave it
	/// unchanged.
	/// </summary>
	void HeroTurn(int _value){
		if(_value == 0){
			_heroBox.transform.localScale = new Vector3(-1f, 1f, 1f);
		}else if(_value == 1){
			_heroBox.transform.localScale = new Vector3(1f, 1f, 1f);	
		}
	}
	
	IEnumerator HeroDeath(){
		// Cleared first so spawning and kill counting stop before the death effects play.
		_onGame = false;
		yield return new WaitForSeconds(0.1f);
		_heroBox.SetActive(false);
		GameObject _heroDeathObj = (GameObject)Instantiate(_fxHeroDeth);
		_heroDeathObj.transform.parent = _fxHeroDeth.transform.parent;
		_heroDeathObj.transform.localScale = new Vector3(1f,1f,1f);
		_heroDeathObj.transform.localPosition = new Vector3(0f, 71f, 0f);
		_heroDeathObj.SetActive(true);
		
		SystemMgr._systemMgr.SendMessage("SoundPlayAttack");
		
		// Destroys every Monster-tagged object in the scene, not only the ones this game spawned.
		GameObject[] _mon = GameObject.FindGameObjectsWithTag("Monster");
		foreach(GameObject _m in _mon){
			Destroy(_m);
		}
		
		yield return new WaitForSeconds(1f);
		
		ShowReward();

		yield return new WaitForSeconds(2f);
		
		GameReset();	
	}
	
	
	
	void MonsterDeath(){
		if(_onGame){
			_monDeathCount ++;	
			MonDeathCountLableUpdate();
			
			_heroAni.Play("Attack_b");
			
			GameObject _fxHitLabelObj = (GameObject)Instantiate(_fxHitLabel);
			_fxHitLabelObj.transform.parent = _fxHitLabel.transform.parent;
			_fxHitLabelObj.transform.localScale = new Vector3(1f, 1f, 1f);
			_fxHitLabelObj.transform.position = _fxPosition.transform.position;
			_fxHitLabelObj.SetActive(true);
			
			SystemMgr._systemMgr.SendMessage("SoundPlayAttack");
		}	
	}
	
	void MonDeathCountLableUpdate(){
		_labelMonDeathCount.text = _monDeathCount.ToString();
	}
	
	void BestScoreLabelUpdate(){
		_labelBestScore.text = "High Score\n"+_highScore.ToString();
	}
	
	float MonsterSpawnDelayTime(){
		float _delay = 0;
		// Below 20 kills, a monster spawns every 0.8 to 1.0 seconds; from 20 kills on, every 0.5
		// to 0.7 seconds.
		if(_monDeathCount < 20){
			_delay = Random.Range(0.8f, 1.0f);	
			
		}else if(_monDeathCount >= 20){
			_delay = Random.Range(0.5f, 0.7f);	
		}

		return _delay;
	}
	
	void ShowReward(){
		if(_monDeathCount > 0){
			long _curLevel = SystemMgr._systemMgr._myLevel;
			// The int count is widened to long before multiplying; 15 kills at level 120 pay 1800
			// gold.
			long _gold = _monDeathCount * _curLevel;
			SystemMgr._systemMgr.SubmitEventGold(_gold);
			
			_rewardGroup.GetComponent<UILabel>().text = _gold.ToString("###,###");
			float _positionX = _rewardGroup.GetComponent<UILabel>().printedSize.x;
			// Puts the gold icon left of the label by half its printed width plus 50; a width of
			// 200 gives x = -150.
			_iconGold.transform.localPosition = new Vector3(_positionX * -0.5f - 50f, 0f, 0f);
			_rewardGroup.SetActive(true);
			
			if(_monDeathCount > _highScore){
				PlayerPrefs.SetInt("MiniGame_0", _monDeathCount);
				_fxHighScore.SetActive(true);
				
			}
			
			SystemMgr._systemMgr.SendMessage("SoundPlayClear");
		}
	}
	
}

/*
 * Runs a repeating boss cycle: a cooldown countdown, a tappable boss icon, a boss fight, a reward
 * chest, then back to the countdown through BossReset. _onReady gates the countdown in FixedUpdate
 * and _onBoss gates tap damage, so each phase acts only while its flag is set. _chestOpen lets the
 * chest open once per cycle until BossReset clears it.
 */
using UnityEngine;
using System.Collections;

public class BossMonsterMgr : MonoBehaviour
{
	public UISprite _iconBoss;
	public UISprite _iconBossBlack;
	public UISprite _iconFever;
	public UILabel _labelLeftTime;

	public GameObject _bossGaugeGroup;
	public GameObject _bossHpGauge;
	public GameObject _bossTimeGauge;
	public GameObject _bossObj;
	public GameObject _chestObj;
	public Animation _chestAni;

	public float _totalTime;
	public float _currentTime;
	bool _onBoss;
	bool _onReady;
	bool _chestOpen;
	
	void Start ()
	{
		BossReset();
	}
	
	void FixedUpdate ()
	{
		//Ready
		if(_onReady == true)
		{
			// Counts down by the fixed timestep; the dark overlay fill shrinks from 1 to 0 and the
			// label truncates, so 4.7 seconds left shows "4".
			_currentTime -= Time.deltaTime;
			_iconBossBlack.fillAmount = _currentTime / _totalTime;
			_labelLeftTime.text = ((int)_currentTime).ToString();

			// Clearing _onReady and clamping to zero stops the countdown, so the boss button is
			// shown once per cooldown.
			if(_currentTime <= 0.0f) 
			{
				_onReady = false;
				_currentTime = 0;
				ShowBnCallBoss();
			}
		}	
	}

	void ShowBnCallBoss() // 보스버튼 생성
	{
		_iconFever.gameObject.SetActive(true);
		_iconBoss.GetComponent<BoxCollider>().enabled = true;
		_labelLeftTime.gameObject.SetActive(false);
	}

	void CallBossMonster()
	{
		_onBoss = true;
		_iconBoss.gameObject.SetActive(false);
		_iconFever.gameObject.SetActive(false);
		_bossObj.SetActive(true);
		_bossHpGauge.SetActive(true);
		_bossTimeGauge.SetActive(true);
		_bossGaugeGroup.SetActive(true);
	}

	void BossTimeOver () // 보스전투중 타임오버
	{
		_onBoss = false;
		_bossObj.SetActive(false);
		BossReset();
	}

	void BossHit ()
	{
		if(_onBoss == true)
		{
			// Damage per tap comes from the formula manager; the HP gauge receives it by message
			// and applies it.
			float _tapDmg = SystemFormulaMgr._systemFormulaMgr.BossTapStr();
			_bossHpGauge.SendMessage("HpUpdate", _tapDmg);
		}
	}

	IEnumerator BossDeath ()
	{
		_onBoss = false;
		_bossHpGauge.SetActive(false);
		_bossTimeGauge.SetActive(false);
		_bossObj.SendMessage("BossMonsterDeath");
		// The one-second pause lets the boss's death handling play before the boss is hidden and
		// the chest appears.
		yield return new WaitForSeconds (1.0f);
		_bossObj.SetActive(false);
		AppearChest();
	}

	void BossReset()
	{
		// The cooldown is re-read on every reset, and the icon's collider stays off until the
		// countdown ends, so the icon cannot be tapped early.
		_totalTime = SystemFormulaMgr._systemFormulaMgr.CooltimeBoss();
		_currentTime = _totalTime;
		_onBoss = false;
		_bossGaugeGroup.SetActive(false);
		_onReady = true;
		_iconBossBlack.fillAmount = 1.0f;
		_iconBoss.gameObject.SetActive(true);
		_iconBoss.GetComponent<BoxCollider>().enabled = false;
		_labelLeftTime.gameObject.SetActive(true);
		_chestOpen = false;
	}

	public void AppearChest()
	{
		_chestObj.SetActive(true);
		_chestObj.SendMessage("TweenStart");
	}

	IEnumerator OpenChest()
	{
		// Taps during the 2.5-second open, reward and close sequence are ignored until BossReset
		// clears the flag.
		if(_chestOpen == false)
		{
			_chestOpen = true;
			_chestAni.Play("open");
			yield return new WaitForSeconds (0.5f);
			RandomItemCall._randomItemCall.GetItemInBoss();
			yield return new WaitForSeconds (1.5f);
			_chestAni.Play("close");
			yield return new WaitForSeconds (0.5f);
			_chestObj.SetActive(false);
			BossReset ();
		}
	}
}

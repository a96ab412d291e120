/*
 * Turns levels and stored stats into game values: per-level counts and gold income, cooldowns,
 * move speeds, upgrade costs and reward payouts. Awake puts the instance in a static field so
 * other scripts can reach it without a reference, and that field is only set once Awake has run.
 * The income formulas add two percentage bonuses to a base: one from a purchased buff level read
 * from PlayerPrefs, and one from an entry of BuffMgr's buff count array. Timers and speeds adjust
 * base values held by SystemDataMgr, and rewards multiply totals kept in SystemMgr. Apart from the
 * static instance, no state is kept here.
 */
using UnityEngine;

public class SystemFormulaMgr : MonoBehaviour {
	public static SystemFormulaMgr _systemFormulaMgr;

	// Use this for initialization
	void Awake() {
		// If more than one instance exists, the last one to wake replaces the earlier ones.
		_systemFormulaMgr = this;
	}

	void Start() {
	}
		
	public long HeroCount(int _lv) {
		return _lv;
	}

	public float HeroStr(int _lv) {
		return _lv;
	}

	public long HeroEarnGold(int _lv) {
		long _earnGold = 0;
		float _purchaseBuff = BuffMgr._buffMgr.PurchaseBuffEarnGold (PlayerPrefs.GetInt("PurchaseBuff_0"));
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [8];

		_earnGold = _lv;
		// Each bonus is a percentage, computed in float and truncated: at level 50, with a
		// purchase buff of 20 and a buff count of 3, the bonuses are 10 and 1, so the result is
		// 61.
		long _petEarnGold = (long)(_earnGold*_purchaseBuff*0.01f);
		long _skillEarnGold = (long)(_earnGold*_buffCount*0.01f);
		_earnGold = _earnGold + _petEarnGold + _skillEarnGold;

		return _earnGold;
	}

	public long TapGold(int _lv) {
		long _tapGold = 0;
		float _purchaseBuff = BuffMgr._buffMgr.PurchaseBuffEarnGold (PlayerPrefs.GetInt("PurchaseBuff_0"));
		// This is the same formula as hero income, but it reads buff slot 3.
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [3];

		_tapGold = _lv;
		long _petTapGold = (long)(_tapGold*_purchaseBuff*0.01f);
		long _skillTapGold = (long)(_tapGold*_buffCount*0.01f);
		_tapGold = _tapGold + _petTapGold + _skillTapGold;

		return _tapGold;
	}

	public long WorkerCount(int _lv) {
		return _lv;
	}

	public float WorkerSpeed(int _lv) {
		return _lv;
	}

	public long WorkerEarnGold(int _lv) {
		long _earnGold = 0;
		float _purchaseBuff = BuffMgr._buffMgr.PurchaseBuffEarnGold (PlayerPrefs.GetInt("PurchaseBuff_0"));
		// This is the same formula again, reading buff slot 9.
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [9];

		_earnGold = _lv;
		
		long _petEarnGold = (long)(_earnGold*_purchaseBuff*0.01f);
		long _skillEarnGold = (long)(_earnGold*_buffCount*0.01f);
		_earnGold = _earnGold + _petEarnGold + _skillEarnGold;

		return _earnGold;
	}

	public float ChestCharge(int _lv) {
		return _lv;
	}

	public float CooltimeChest() {
		float _cooltime = 0;
		float _chestTimeValue = SystemDataMgr._systemDataMgr._chestTimeValue;
		float _chestCharge = ChestCharge (PlayerPrefs.GetInt ("ChestCharge"));

		// Only whole units of half the charge are subtracted, so a charge of 5 removes 2. The
		// result never drops below 1.
		_cooltime = _chestTimeValue-(int)(_chestCharge/2);
		if (_cooltime < 1) {
			_cooltime = 1;
		}

		return _cooltime;
	}

	public float CooltimeBoss() {
		float _cooltime = 0;
		float _bossTimeValue = SystemDataMgr._systemDataMgr._bossTimeValue;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [0];
		float _buffValue = _buffCount * 2;

		// Each boss buff count takes 2 off the base timer, and no floor is applied here.
		_cooltime = _bossTimeValue - _buffValue;

		return _cooltime;
	}

	public float CooltimeFever() {
		float _cooltime = 0;
		float _feverTimeValue = SystemDataMgr._systemDataMgr._feverTimeValue;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [2];
		float _buffValue = _buffCount * 2;

		_cooltime = _feverTimeValue - _buffValue;

		return _cooltime;
	}

	public float BossTapStr() {
		float _tapStr = 0;
		float _bossTapStr = SystemDataMgr._systemDataMgr._bossTapStr;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [1];
		float _buffValue = _buffCount * 2;

		_tapStr = _bossTapStr + _buffValue;

		return _tapStr;
	}

	public float HeroMoveSpeed() {
		float _speed = 0;
		float _heroMoveSpeed = SystemDataMgr._systemDataMgr._heroMoveSpeed;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [4];
		// Each buff count adds 0.001 to the base speed.
		float _buffValue = _buffCount * 0.001f;

		_speed = _heroMoveSpeed + _buffValue;

		return _speed;
	}

	public float WorkerMoveSpeed() {
		float _speed = 0;
		float _workerMoveSpeed = SystemDataMgr._systemDataMgr._workerMoveSpeed;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [5];
		float _buffValue = _buffCount * 0.001f;

		_speed = _workerMoveSpeed + _buffValue;

		return _speed;
	}

	public float HeroAttackTime() {
		float _cooltime = 0;
		float _heroAttackTime = SystemDataMgr._systemDataMgr._heroAttackTime;
		float _heroStr = SystemMgr._systemMgr._heroStr * 0.01f;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [6];
		float _buffValue = _buffCount * 0.01f;

		// Stored strength and the buff count each subtract a hundredth of themselves: strength 150
		// and count 20 remove 1.5 and 0.2 from the base, and the result is floored at 1.
		_cooltime = _heroAttackTime - _heroStr - _buffValue;
		if (_cooltime < 1) {
			_cooltime = 1;
		}

		return _cooltime;
	}

	public float WorkerAttackTime() {
		float _cooltime = 0;
		float _workerAttackTime = SystemDataMgr._systemDataMgr._workerAttackTime;
		float _workerSpeed = SystemMgr._systemMgr._workerSpeed * 0.01f;
		float _buffCount = BuffMgr._buffMgr._buffCountGroup [7];
		float _buffValue = _buffCount * 0.01f;

		// This is the same scheme as the hero attack time, using worker speed and buff slot 7.
		_cooltime = _workerAttackTime - _workerSpeed - _buffValue;
		if (_cooltime < 1) {
			_cooltime = 1;
		}

		return _cooltime;
	}

	public long LevelupGoldCount(int _lv) {
		long _lv2 = _lv;
		long _count = 0;

		// Costs are 3 at level 1 and 20 at level 2, then double from 40 at level 3 up to 81920 at
		// level 14. After that they grow with the cube of the level, so level 15 costs 172125.
		if (_lv == 1) {
			_count = 3;
		} else if (_lv == 2) {
			_count = 20;
		} else if (_lv > 2 && _lv <= 14) {
			_count = (long)(20*Mathf.Pow (2, (_lv2-2)));
		} else {
			_count = _lv2 * _lv2 * _lv2 * 51;
		}

		float _purchaseBuff = 0;
		// The purchased discount percentage is subtracted after truncation: 20% of 172125 is
		// 34425, which leaves 137700.
		_purchaseBuff = _count * (BuffMgr._buffMgr._purchaseBuffLvupGold*0.01f);
		_count = _count - (long)_purchaseBuff;
		
		return _count;
	}

    public int PurchaseBuffNeedRuby(int _lv) {
		int _ruby = 0;

		// The cost is for the next level: current level 0 costs 50, current level 9 costs 5000,
		// and any level outside 0 to 9 returns 0.
		_lv = _lv + 1;
		if (_lv == 1) {
			_ruby = 50;
		} else if (_lv == 2) {
			_ruby = 100;
		} else if (_lv == 3) {
			_ruby = 200;
		} else if (_lv == 4) {
			_ruby = 500;
		} else if (_lv == 5) {
			_ruby = 1000;
		} else if (_lv == 6) {
			_ruby = 1500;
		} else if (_lv == 7) {
			_ruby = 2000;
		} else if (_lv == 8) {
			_ruby = 3000;
		} else if (_lv == 9) {
			_ruby = 4000;
		} else if (_lv == 10) {
			_ruby = 5000;
		}

		return _ruby;
	}

	public long BossRewardGold() {
		long _gold = 0;
		long _tempCount = SystemMgr._systemMgr._heroCount + SystemMgr._systemMgr._workerCount;
		long _tempGold = SystemMgr._systemMgr._heroEarnGold + SystemMgr._systemMgr._workerEarnGold + SystemMgr._systemMgr._tapGold;

		// The combined hero and worker count is multiplied by the summed income including tap
		// gold, then doubled.
		_gold = _tempCount * _tempGold * 2;

		return _gold;
	}

	public long ChestRewardGold() {
		long _gold = 0;
		long _tempCount = SystemMgr._systemMgr._heroCount + SystemMgr._systemMgr._workerCount;
		// Chest and fever payouts use the same product, but without tap gold or the doubling.
		long _tempGold = SystemMgr._systemMgr._heroEarnGold + SystemMgr._systemMgr._workerEarnGold;

		_gold = _tempCount * _tempGold;

		return _gold;
	}

	public long FeveRewardGold() {
		long _gold = 0;
		long _tempCount = SystemMgr._systemMgr._heroCount + SystemMgr._systemMgr._workerCount;
		long _tempGold = SystemMgr._systemMgr._heroEarnGold + SystemMgr._systemMgr._workerEarnGold;

		_gold = _tempCount * _tempGold;

		return _gold;
	}
}

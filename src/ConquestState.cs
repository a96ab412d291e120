/*
 * Drives one conquest slot through three level states: negative is locked and bought with ruby,
 * zero is bought but idle, and positive earns its level in country count every minute and levels
 * up for gold. StateReset rereads the saved level, rebuilds labels, colors and hero icons, and
 * starts the earning loop once. Counts are saved to PlayerPrefs as strings and clamped at
 * _conquestCountMax.
 */
using UnityEngine;
using System.Collections;

public class ConquestState : MonoBehaviour {
	public int _conquestNum;
	public int _conquestLv;
	public long _conquestContryCount;
	public long _conquestGetCount;
	public long _conquestLvUpGold;
	public UILabel _labelConquestName;
	public UILabel _labelConquestInfo;
	public UILabel _labelLvupGoldLabel;
	public UILabel _labelConquestContryCountA;
	public UILabel _labelConquestContryCountB;
	string _conquestName;
	bool _isCountGetting;
	public GameObject _rubyIcon;
	public GameObject[] _conquestHero;
	public GameObject _conquestIcon;
	UISprite _slotBg;
	int _stateMaxLevel = 99999999;
	long _lvUpGold = 1000000000000000;
	long _conquestCountMax = 99999999999999999;
	int _buySlotRuby = 30;

	
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// A click buys a locked slot or raises a bought one by one level; each success saves the level
	/// before StateReset reloads it from PlayerPrefs.
	/// </summary>
	void OnClick()
	{
		if(_conquestLv < 0)
		{
			if(SystemMgr._systemMgr._myRuby >= _buySlotRuby)
			{
				SystemMgr._systemMgr.SpendRuby(_buySlotRuby);
				// Level 0 unlocks the slot, but it earns nothing until the first gold level-up.
				PlayerPrefs.SetInt("ConquestLv" + _conquestNum.ToString(),0);
				StateReset();
				Debug.Log ("Conquest SLot Bought!!");
			}
			else
			{
				SystemMgr._systemMgr.SendMessage("ShowGoldLessMessage");
				Debug.Log ("Not enought Ruby!!");
			}
		}
		else if(_conquestLv < _stateMaxLevel)
		{
			if(SystemMgr._systemMgr.CanGoldSpend(_conquestLvUpGold))
			{
				SystemMgr._systemMgr.SpendGold(_conquestLvUpGold);
				_conquestLv = _conquestLv + 1;
				PlayerPrefs.SetInt("ConquestLv" + _conquestNum.ToString(),_conquestLv);
				StateReset();
				SystemMgr._systemMgr.MyLevelUp(5);
				SoundPlayLevelup();
			}
			else
			{
				SystemMgr._systemMgr.SendMessage("ShowGoldLessMessage");
				Debug.Log ("Not enought Gold!!");
			}
		}

	}

	void StateReset()
	{
		// The level is reread from PlayerPrefs, so callers must save it first.
		_conquestLv = PlayerPrefs.GetInt("ConquestLv" + _conquestNum.ToString());

		_conquestName = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + (63 + _conquestNum).ToString()];
		string _area = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + (14 + _conquestNum).ToString()];
		string _lock = LanguageDataLoad._languageDataLoad._languageDb["TRANS_27"];


		string _unit = " Lv10 " + LanguageDataLoad._languageDataLoad._languageDb["TRANS_28"] + ")";
		string _get = LanguageDataLoad._languageDataLoad._languageDb["TRANS_71"];
		string _per = LanguageDataLoad._languageDataLoad._languageDb["TRANS_69"];
		string _needBuy = LanguageDataLoad._languageDataLoad._languageDb["TRANS_72"];

		_conquestIcon = ConquestMgr._conquestMgr._conquestIcon[_conquestNum];
		_conquestLvUpGold = LevelupGold(_conquestLv);
		_labelConquestName.text = _conquestName;
		_rubyIcon.SetActive(false);

		// The per-minute gain equals the level, e.g. level 3 shows 3 and GetCount adds 3 each
		// minute.
		_conquestGetCount = _conquestLv;

		if(_conquestLv > 0)
		{
			_labelConquestInfo.text = _conquestGetCount.ToString() + " " + _get + "/" + _per;
			_conquestIcon.SetActive(true);
			_slotBg = this.gameObject.GetComponent<UISprite>();
			_slotBg.color = new Color(1,1,1);
			_labelLvupGoldLabel.text = _conquestLvUpGold.ToString("###,###");
			// The flag keeps repeated StateReset calls from starting parallel earning loops.
			if(!_isCountGetting)
			{
				_isCountGetting = true;
				StartCoroutine(GetCount());
			}
		}
		else if(_conquestLv == 0)
		{
			_labelConquestInfo.text = _needBuy;
			_slotBg = this.gameObject.GetComponent<UISprite>();
			_slotBg.color = new Color(1,1,1);
			_labelLvupGoldLabel.text = _conquestLvUpGold.ToString("###,###");
		}
		else if(_conquestLv < 0)
		{
			_conquestIcon.SetActive(false);
			_slotBg = this.gameObject.GetComponent<UISprite>();
			_slotBg.color = new Color(0.7f,0.7f,0.7f);
			_labelConquestInfo.text = _lock;
			_labelLvupGoldLabel.text = string.Empty;
			_rubyIcon.SetActive(true);
		}


		// The "###,###" format prints nothing for zero, so zero gets an explicit "0" below.
		_labelConquestContryCountA.text = _conquestContryCount.ToString("###,###");
		_labelConquestContryCountB.text = _conquestContryCount.ToString("###,###");

		if(_conquestContryCount == 0)
		{
			_labelConquestContryCountA.text = "0";
			_labelConquestContryCountB.text = "0";
		}

		// Heroes up to index level-1 are turned on, capped at five: level 3 shows heroes 0 to 2.
		for(int _i = 0; _i < 5; _i++)
		{
			if(_i <= _conquestLv -1)
			{
				_conquestHero[_i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Waits a minute, adds the level, clamps, saves and updates labels, then starts a new copy of
	/// itself, so each round schedules the next.
	/// </summary>
	IEnumerator GetCount()
	{
		yield return new WaitForSeconds(60);
		_conquestContryCount += _conquestLv;

		if(_conquestContryCount > _conquestCountMax)
		{
			_conquestContryCount = _conquestCountMax;
		}
		PlayerPrefs.SetString("ConquestContryCount" + _conquestNum.ToString(), _conquestContryCount.ToString());

		_labelConquestContryCountA.text = _conquestContryCount.ToString("###,###");
		_labelConquestContryCountB.text = _conquestContryCount.ToString("###,###");

		if(_conquestContryCount == 0)
		{
			_labelConquestContryCountA.text = "0";
			_labelConquestContryCountB.text = "0";
		}

		StartCoroutine(GetCount());
	}
	void SubmitDelayTimeCount(float _delayTime)
	{
		if(_conquestLv > 0 && _delayTime >= 1)
		{
			// Offline gain is level times whole seconds, e.g. level 2 and 90.7 s adds 180; the
			// cast drops the fraction.
			_conquestContryCount += _conquestLv * (long)_delayTime;

			if(_conquestContryCount > _conquestCountMax)
			{
				_conquestContryCount = _conquestCountMax;
			}
			PlayerPrefs.SetString("ConquestContryCount" + _conquestNum.ToString(), _conquestContryCount.ToString());

			_labelConquestContryCountA.text = _conquestContryCount.ToString("###,###");
			_labelConquestContryCountB.text = _conquestContryCount.ToString("###,###");
		}
	}
	/// <summary>
	/// Returns _lvUpGold whatever the level, so every level-up costs the same amount.
	/// </summary>
	long LevelupGold(int _level)
	{
		long _get = _lvUpGold * 1;
		return _get;
	}
	void ClickEnabled()
	{
		_slotBg = this.gameObject.GetComponent<UISprite>();
		_slotBg.color = new Color(1,1,1);
		this.gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	void SoundPlayLevelup()
	{
		GameObject _soundLevelup = GameObject.Find("Sound_Levelup");
		GameObject _clone = (GameObject)GameObject.Instantiate(_soundLevelup);
		_clone.GetComponent<SoundCall>().enabled = true;
	}
}

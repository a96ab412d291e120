/*
 * One building slot: shows its level, income and upgrade cost, buys levels with gold, and once
 * above level 0 pays out gold on a loop. Income and cost derive from level and slot number,
 * adjusted by BuffMgr's two purchased buffs. The level persists under "BuildingLv<n>"; a level-0
 * slot stays grey and unclickable until the previous slot reaches level 10.
 */
using UnityEngine;
using System.Collections;

public class BuildingState : MonoBehaviour 
{
	public int _buildingNum;
	public int _buildingLv;
	public long _buildingGetGold, _buildingLvUpGold;
	public UILabel _labelBuildingName;
	public UILabel _labelBuildingInfo;
	public UILabel _labelLvupGoldLabel;	
	public GameObject _fxGetGold;
	public TextMesh _fxGetGoldLabel;
	private string _buildingName;
	GameObject _buildingObj;
	bool _isGoldGetting;
	UISprite _slotBg;
	/// <summary>
	/// ClickLevelup only buys a level while below this cap.
	/// </summary>
	int _stateMaxLevel = 99999999;

	void Start () 
	{
		
	}

	void ClickLevelup () 
	{
		// Order matters: spend, raise and save the level, then StateReset recomputes income and
		// cost before DPS is recounted; slots 0–5 send the unlock to the next slot on every
		// level-up from 10 onward.
		if(_buildingLv < _stateMaxLevel)
		{
			if(SystemMgr._systemMgr.CanGoldSpend(_buildingLvUpGold) == true)
			{
				SystemMgr._systemMgr.SpendGold (_buildingLvUpGold);
				_buildingLv ++;
				PlayerPrefs.SetInt("BuildingLv" + _buildingNum, _buildingLv);
				StateReset();
				SystemMgr._systemMgr.MyLevelUp(1);			
				AchieveMgr._achieveMgr.CheckAchieveData(1, _buildingNum);
				if(_buildingNum < 6 && _buildingLv >= 10)
				{
					GameObject.Find("Building" + (_buildingNum+1)).SendMessage ("ClickEnabled");
				}
				SoundPlayLevelup();
				SystemMgr._systemMgr.DpsCountBuilding();
				SystemMgr._systemMgr.DpsCount();
			}
			else SystemMgr._systemMgr.SendMessage ("ShowGoldLessMessage");
		}
	}

	void StateReset()
	{
		// Name key is TRANS_(8+n); TRANS_(7+n) is the previous slot's name key, used in the lock
		// requirement text.
		_buildingName = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + (8+_buildingNum)];
		string _tran_reqLevel = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + (7+_buildingNum)];
		string _tran_none = LanguageDataLoad._languageDataLoad._languageDb["TRANS_26"];
		string _tran_reqInfo = " Lv10 " + LanguageDataLoad._languageDataLoad._languageDb["TRANS_28"] + ")";
		string _tran_relax = LanguageDataLoad._languageDataLoad._languageDb["TRANS_60"];
		string _tran_BD = LanguageDataLoad._languageDataLoad._languageDb["TRANS_61"];

		_buildingObj = BuildingMgr._buildingMgr._buildingObj[_buildingNum];
		_buildingGetGold = GetGoldCount(_buildingLv);
		_buildingLvUpGold = LevelupGold(_buildingLv);
		if(_buildingLv > 0)
		{
			_labelBuildingName.text = "Lv." + _buildingLv + " ";
			BuildingMgr._buildingMgr._buildingLvText[_buildingNum].text = "Lv." + _buildingLv;
			_labelBuildingInfo.text = _buildingGetGold.ToString("###,#") + " " + _tran_relax + " / " + _tran_BD;
			_buildingObj.SetActive(true);

			// The flag keeps one income loop per slot even though StateReset runs on every
			// level-up.
			if(_isGoldGetting == false)
			{
				_isGoldGetting = true;
				StartCoroutine(GetGold());
			}
		}

		else
		{
			_labelBuildingName.text = string.Empty;
			_labelBuildingInfo.text = _tran_none;
			if(_buildingNum > 0)
			{
				// Slot 0 is never locked; others lock while the previous slot's saved level is
				// below 10.
				if(PlayerPrefs.GetInt("BuildingLv"+(_buildingNum -1)) < 10)
				{
					_slotBg = gameObject.GetComponent<UISprite>();
					_slotBg.color = new Color(0.5f, 0.5f, 0.5f);
					gameObject.GetComponent<BoxCollider>().enabled = false;
					_labelBuildingInfo.text = _tran_none + "\n(" + _tran_reqLevel + _tran_reqInfo;
				}
			}		
		}
		// The name is appended after the "Lv.x " prefix, or alone when the level is 0.
		_labelBuildingName.text += _buildingName;
		_fxGetGoldLabel.text = "+" + _buildingGetGold;
		_labelLvupGoldLabel.text = _buildingLvUpGold.ToString("###,###");
	}

	/// <summary>
	/// Each pass pays the current _buildingGetGold, so level-ups raise later payouts, spawns the
	/// effect, waits 2–4 seconds and restarts itself, running until the object is disabled or
	/// destroyed.
	/// </summary>
	IEnumerator GetGold () 
	{	
		SystemMgr._systemMgr.SubmitEventGold(_buildingGetGold);	
		GameObject _effectClone = (GameObject)Instantiate(_fxGetGold);
		_effectClone.transform.parent = _buildingObj.transform;
		_effectClone.transform.localPosition = new Vector3(0, 0, 0);
		_effectClone.transform.localScale = new Vector3(1, 1, 1);
		_effectClone.SetActive(true);
		_buildingObj.SendMessage("TweenStart");
		float _random = Random.Range(2.0f, 4.0f);
		yield return new WaitForSeconds(_random);
		StartCoroutine(GetGold());
	}

	long GetGoldCount(int _level)
	{
		long _valueGold = 0;
		long _lv = _level;
		// Example: slot 2 at level 3 gives (3+2)*100*30 = 15000; buff level 2 (20%) adds 3000 for
		// 18000, the cast truncating any fraction.
		_valueGold = (_lv + _buildingNum)* 100 *((_buildingNum + 1) * 10);

		float _purchaseUp0 = BuffMgr._buffMgr.PurchaseBuffEarnGold(PlayerPrefs.GetInt("PurchaseBuff_0"));
		long _purchaseUp1 = (long)(_valueGold * _purchaseUp0 * 0.01f);
		_valueGold += _purchaseUp1;
		return _valueGold;
	}

	long LevelupGold(int _level)
	{
		long _valueGold = 0;
		long _lv = _level;
		// Example: slot 0 at level 0 costs (0+0+1)*50000*10 = 500000; buff level 4 subtracts 20000
		// for 480000.
		_valueGold = (_lv + _buildingNum + 1) * 50000 * ((_buildingNum + 1) * 10);

		float _purchaseUp0 = BuffMgr._buffMgr.PurchaseBuffLvupGold(PlayerPrefs.GetInt("PurchaseBuff_1"));
		long _purchaseUp1 = (long)(_valueGold * _purchaseUp0 * 0.01f);
		_valueGold -= _purchaseUp1;
		return _valueGold;
	}

	/// <summary>
	/// Sent by the previous slot once it reaches level 10; restores full colour and clicks.
	/// </summary>
	void ClickEnabled()
	{
		_slotBg = gameObject.GetComponent<UISprite>();
		_slotBg.color = new Color(1.0f, 1.0f, 1.0f);
		gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
	void SoundPlayLevelup()
	{
		GameObject _soundPlayBg = GameObject.Find("Sound_Levelup");
		GameObject _soundPlayBgClone = (GameObject)Instantiate(_soundPlayBg);
		_soundPlayBgClone.GetComponent<SoundCall>().enabled = true;		
	}
}

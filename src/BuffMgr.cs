/*
 * Reads two purchased buff levels from PlayerPrefs, turns them into percentages and writes the
 * shop and main-screen labels. Awake sets the static instance and computes everything at once, so
 * the language table and the named labels must already exist then. Buff 0 raises building income
 * by 10% per level and buff 1 lowers level-up cost by 1% per level; the shop stops offering either
 * at level 10. _buffCountGroup holds ten further percentages that LabelItemBuffAllInfo turns into
 * text.
 */
using UnityEngine;

public class BuffMgr : MonoBehaviour
{
	/// <summary>
	/// Read from "PurchaseBuff_0" and "PurchaseBuff_1"; a missing key reads as 0, meaning no buff.
	/// </summary>
	int _purchaseBuffLv_0, _purchaseBuffLv_1;
	public float _purchaseBuffEarnGold, _purchaseBuffLvupGold;
	/// <summary>
	/// Index i pairs with text key TRANS_(153+i); only entries above zero are listed.
	/// </summary>
	public float[] _buffCountGroup = new float[10];

	public static BuffMgr _buffMgr; 

	void Awake ()
	{
		_buffMgr = this;	
		AllBuffUpdate();
	}

	void Start ()
	{
	}

	public void AllBuffUpdate()
	{
		PurchaseBuffInfoCall();
	}

	void PurchaseBuffInfoCall()
	{
		_purchaseBuffLv_0 = PlayerPrefs.GetInt("PurchaseBuff_0");
		_purchaseBuffLv_1 = PlayerPrefs.GetInt("PurchaseBuff_1");

		_purchaseBuffEarnGold = PurchaseBuffEarnGold(_purchaseBuffLv_0);
		_purchaseBuffLvupGold = PurchaseBuffLvupGold(_purchaseBuffLv_1);

		BuffUiInfo();
	}

	public float PurchaseBuffEarnGold(int _lv)
	{
		// Returns a percentage, e.g. level 3 gives 30; BuildingState multiplies income by 0.30
		// extra.
		return _lv * 10;
	}

	public float PurchaseBuffLvupGold(int _lv)
	{
		// One percent off per level, e.g. level 4 takes 4% off level-up cost.
		return _lv;
	}

	int PurchaseBuffNeedRuby(int _lv)
	{
		int _rubyForBuff = 0;
		// The price is for the next level, so the level is raised first: current level 0 costs 50
		// rubies, level 9 costs 5000; any other level falls through and returns 0.
		_lv ++;

		if(_lv == 1) _rubyForBuff = 50;
		else if(_lv == 2) _rubyForBuff = 100;
		else if(_lv == 3) _rubyForBuff = 200;
		else if(_lv == 4) _rubyForBuff = 500;
		else if(_lv == 5) _rubyForBuff = 1000;
		else if(_lv == 6) _rubyForBuff = 1500;
		else if(_lv == 7) _rubyForBuff = 2000;
		else if(_lv == 8) _rubyForBuff = 3000;
		else if(_lv == 9) _rubyForBuff = 4000;
		else if(_lv == 10) _rubyForBuff = 5000;

		return _rubyForBuff;
	}
	
	public void BuffUiInfo()
	{
		string _tran_buff_0 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_39"];
		string _tran_buff_1 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_43"];
		string _tran_buff_2 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_44"];
		string _tran_buff_3 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_40"];
		
		UILabel _buyBuffEarnGoldUpRuby = GameObject.Find ("Label_BuyBuffEarnGoldUpRuby").GetComponent<UILabel>();
		UILabel _buyBuffLvupGoldDownRuby = GameObject.Find ("Label_BuyBuffLvupGoldDownRuby").GetComponent<UILabel>();

		UILabel _buyBuffEarnGoldUpInfo = GameObject.Find ("Label_BuyBuffEarnGoldUpInfo").GetComponent<UILabel>();
		UILabel _buyBuffLvupGoldDownInfo = GameObject.Find ("Label_BuyBuffLvupGoldDownInfo").GetComponent<UILabel>();

		// Below the cap the label shows the price and the percentage after buying, e.g. level 2
		// (20%) shows 30%; at 10 or more it shows MAX and the current percentage.
		if(_purchaseBuffLv_0 < 10)
		{
			_buyBuffEarnGoldUpRuby.text = PurchaseBuffNeedRuby(_purchaseBuffLv_0).ToString();
			string _nextAt = (_purchaseBuffEarnGold + 10).ToString();
			_buyBuffEarnGoldUpInfo.text = _tran_buff_0 + " " + _nextAt + "% " + _tran_buff_1;
		}
		if(_purchaseBuffLv_0 >= 10)
		{
			_buyBuffEarnGoldUpRuby.text = "MAX";
			string _nextAt = _purchaseBuffEarnGold.ToString();
			_buyBuffEarnGoldUpInfo.text = _tran_buff_0 + " " + _nextAt + "% " + _tran_buff_1;
		}

		if(_purchaseBuffLv_1 < 10)
		{
			_buyBuffLvupGoldDownRuby.text = PurchaseBuffNeedRuby(_purchaseBuffLv_1).ToString();
			// The cost buff grows by one percent per level, so the preview adds 1 rather than 10.
			string _nextAt = (_purchaseBuffLvupGold + 1).ToString();
			_buyBuffLvupGoldDownInfo.text = _tran_buff_2 + " " + _nextAt + "% " + _tran_buff_3;
		}
		if(_purchaseBuffLv_1 >= 10)
		{
			_buyBuffLvupGoldDownRuby.text = "MAX";
			string _nextAt = _purchaseBuffLvupGold.ToString();
			_buyBuffLvupGoldDownInfo.text = _tran_buff_2 + " " + _nextAt + "% " + _tran_buff_3;
		}
		// The main-screen summary is refreshed each time so both displays stay in step.
		LabelBuffMainScreen();
	}

	public void LabelBuffMainScreen()
	{
		UILabel _buffMainInfo = GameObject.Find ("Label_BuffInfo").GetComponent<UILabel>();
		string _tran_buff_0 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_39"];
		string _tran_buff_1 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_43"];
		string _tran_buff_2 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_44"];
		string _tran_buff_3 = LanguageDataLoad._languageDataLoad._languageDb["TRANS_40"];

		string _buffMainText = string.Empty;

		// Only owned buffs get a line; with neither owned the label is cleared to an empty string.
		if(_purchaseBuffLv_0 > 0)
		{
			_buffMainText += _tran_buff_0 + _tran_buff_1 + " " + _purchaseBuffEarnGold.ToString() + "%\n";
		}

		if(_purchaseBuffLv_1 > 0)
		{
			_buffMainText += _tran_buff_2 + _tran_buff_3 + " " + _purchaseBuffLvupGold.ToString() + "%";
		}
		_buffMainInfo.text = _buffMainText;
	}

	public string LabelItemBuffAllInfo()
	{
		string[] _tran = new string[10];
		for(int i = 0; i < 10; i ++)
		{
			// Loads keys TRANS_153 through TRANS_162 in _buffCountGroup order.
			_tran[i] = LanguageDataLoad._languageDataLoad._languageDb["TRANS_"+ (153+i).ToString()];
		}

		string _buffText = string.Empty;
		// Each positive entry adds a line that starts with "\n", so a non-empty result begins with
		// a newline and all zeros give an empty string.
		if(_buffCountGroup[0] > 0f)
		{
			_buffText += "\n" + _tran[0] + _buffCountGroup[0].ToString() + "%";
		}
		if(_buffCountGroup[1] > 0f)
		{
			_buffText += "\n" + _tran[1] + _buffCountGroup[1].ToString() + "%";
		}
		if(_buffCountGroup[2] > 0f)
		{
			_buffText += "\n" + _tran[2] + _buffCountGroup[2].ToString() + "%";
		}
		if(_buffCountGroup[3] > 0f)
		{
			_buffText += "\n" + _tran[3] + _buffCountGroup[3].ToString() + "%";
		}
		if(_buffCountGroup[4] > 0f)
		{
			_buffText += "\n" + _tran[4] + _buffCountGroup[4].ToString() + "%";
		}
		if(_buffCountGroup[5] > 0f)
		{
			_buffText += "\n" + _tran[5] + _buffCountGroup[5].ToString() + "%";
		}
		if(_buffCountGroup[6] > 0f)
		{
			_buffText += "\n" + _tran[6] + _buffCountGroup[6].ToString() + "%";
		}
		if(_buffCountGroup[7] > 0f)
		{
			_buffText += "\n" + _tran[7] + _buffCountGroup[7].ToString() + "%";
		}
		if(_buffCountGroup[8] > 0f)
		{
			_buffText += "\n" + _tran[8] + _buffCountGroup[8].ToString() + "%";
		}
		if(_buffCountGroup[9] > 0f)
		{
			_buffText += "\n" + _tran[9] + _buffCountGroup[9].ToString() + "%";
		}

		return _buffText;
	}
}

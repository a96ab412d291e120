/*
 * Fills one kingdom panel. For the kingdom being played, it shows live values from SystemMgr and
 * ItemMgr and the current gold label. For any other kingdom, it parses the saved '$'-joined string
 * once. It then shows level, item total, hero count, worker count and gold, or a lock with the
 * level needed. KingdomMgr sends KingdomStatUpdate. CheckUnlock then reads _lv from the previous
 * kingdom's panel by object name.
 */
using UnityEngine;

public class KingdomStat : MonoBehaviour {

	public UILabel _labelStat;
	public UILabel _labelGold;
	public UILabel _labelUnlockInfo;
	public GameObject _lockGroup;
	public GameObject _bnMove;
	public GameObject _playingMark;
	
	/// <summary>
	/// Compared with SystemMgr._kingdomNumber and used to build the save key and the KingdomStat_
	/// lookups.
	/// </summary>
	public int _kingdomId;
	public long _lv;
	public long _goldA;
	public long _goldB;
	public long _hero;
	public long _worker;
	public int _item;
	
	private string _kingdomData;
	private string[] _kingdomDataAll;
	
	/// <summary>
	/// Lets a non-current kingdom's saved data be parsed on the first update only; later updates
	/// keep the shown values.
	/// </summary>
	private bool _todayOpen;
	
	// Use this for initialization
	void Start () {
		_todayOpen = false;
	}
	
	void KingdomStatUpdate(){
		if(SystemMgr._systemMgr._kingdomNumber == _kingdomId){
			
			_playingMark.SetActive(true);
			
			CallCurrentKingdomData();	
			
		}else{
			if(!_todayOpen){
				CallLeftKingdomData();
				_todayOpen = true;
			}
		}
		
		CheckUnlock();
	}
	
	void CallCurrentKingdomData(){
		
		_lv = SystemMgr._systemMgr._myLevel;
		_labelStat.text = string.Empty;
		_labelStat.text += SystemMgr._systemMgr._myLevel.ToString()+"\n";
		_labelStat.text += ItemMgr._itemMgr._getItemTotalCount.ToString()+"\n";
		_labelStat.text += SystemMgr._systemMgr._heroCount.ToString()+"\n";
		_labelStat.text += SystemMgr._systemMgr._workerCount.ToString()+"\n";
		_labelGold.text = GameObject.Find("Label_MyGold").GetComponent<UILabel>().text;
		_lockGroup.SetActive(false);
	}
	
	void CallLeftKingdomData(){
		_kingdomData = PlayerPrefs.GetString("KingdomData"+ _kingdomId);
		
		if(!_kingdomData.StartsWith("!")){
			_kingdomDataAll = _kingdomData.Split('$');
			
			_lv = long.Parse(_kingdomDataAll[0]);
			_goldA = long.Parse(_kingdomDataAll[1]);
			_goldB = long.Parse(_kingdomDataAll[2]);
			_hero = long.Parse(_kingdomDataAll[3]);
			// These indexes follow the saved layout: 0 level, 1 and 2 gold parts, 3 HeroCount, 7
			// WorkerCount, 11 GetItemTotalCount.
			_worker = long.Parse(_kingdomDataAll[7]);
			_item =  int.Parse(_kingdomDataAll[11]);
			
			_labelStat.text = _lv.ToString()+"\n"+_item.ToString()+"\n"+_hero.ToString()+"\n"+ _worker.ToString();
			_labelGold.text = MyGoldToTextLabel();
			_lockGroup.SetActive(false);
			_bnMove.SetActive(true);
		}else{
			// Locked kingdoms never parse data, so _lv stays 0, which is what CheckUnlock tests
			// for.
			_lockGroup.SetActive(true);
			_bnMove.SetActive(false);
			LabelCanGoLv();
			return;
		}
		
	}
	
	void CheckUnlock(){
		
		// A locked panel shows its move button once the previous panel's level is 5000 or more for
		// kingdom 1, or 10000 or more for kingdom 2.
		if(_lv == 0){
			if(_kingdomId == 1 && GameObject.Find("KingdomStat_0").GetComponent<KingdomStat>()._lv >= 5000){
				
				_bnMove.SetActive(true);
			}
			if(_kingdomId == 2 && GameObject.Find("KingdomStat_1").GetComponent<KingdomStat>()._lv >= 10000){
				
				_bnMove.SetActive(true);
			}
		}
		
	}
	
	void LabelCanGoLv(){
		// Uses TRANS_(14 + id), which is the previous kingdom's name under KingdomMgr's 15 + id
		// scheme. Kingdom 2 shows TRANS_16 with " Lv.10000 " and TRANS_28.
		string _kingdomName = LanguageDataLoad._languageDataLoad._languageDb["TRANS_"+ (15+_kingdomId-1).ToString()];
		string _needExp = string.Empty;
		
		if(_kingdomId == 1){
			_needExp = " Lv.5000 ";
		}
		if(_kingdomId == 2){
			_needExp = " Lv.10000 ";
		}
		
		string _msg = _needExp +LanguageDataLoad._languageDataLoad._languageDb["TRANS_28"];
		
		_labelUnlockInfo.text = _kingdomName + _msg;
	}
	
	string MyGoldToTextLabel(){
		// Gold is two longs. With a second part, _goldA is zero-padded to 15 digits in groups of
		// three; for example, _goldB 12 and _goldA 3456 give "12,000,000,000,003,456". A negative
		// _goldB matches neither branch and returns an empty string.
		string _attach = "000,000,000,000,000";
		string _myGoldToText = string.Empty;
		
		
		if(_goldB == 0){
			// "###,##0" prints 0 for zero.
			_myGoldToText = _goldA.ToString("###,##0");
		}else if(_goldB > 0){
			_myGoldToText = _myGoldToText + _goldB.ToString("###,###")+",";
			_myGoldToText += _goldA.ToString(_attach);	
		}
		
		return _myGoldToText;
	}
	
}

/*
 * Handles moving between three kingdoms. It refreshes each KingdomStat panel and shows a
 * confirmation popup for a chosen kingdom. On a move, it first saves the current kingdom's
 * progress from PlayerPrefs as one '$'-joined string under that kingdom's number. Only then does
 * it store the target in SelectKingdom and enable the PreLoading on PreLoading_KingdomMove. Saving
 * comes first so the string for the kingdom being left is complete before loading starts.
 */
using UnityEngine;
using System.Collections;

public class KingdomMgr : MonoBehaviour {
	
	public static KingdomMgr _kingdomMgr;
	public KingdomStat[] _kingdomStatAll;
	public GameObject _popupKingdomMove;
	public UILabel _labelMoveKingdomName;
	public UISprite _iconMoveKingdomFlag;
	public int _moveTargetKingdom;
	// Use this for initialization
	void Awake () {
		_kingdomMgr = this;
	}
	
	void Start () {	
	}
	
	void KingdomDataUpdate(){
		// The loop is fixed at three, so _kingdomStatAll needs at least three entries;
		// KingdomStatUpdate is reached by name through SendMessage.
		for(int i=0; i < 3; i++){
			_kingdomStatAll[i].SendMessage("KingdomStatUpdate");
		}
		
	}
	
	void ShowPopupKingdomMove(int _what){
		_moveTargetKingdom = _what;
		// Kingdom names sit 15 keys above the kingdom id: kingdom 0 uses TRANS_15 and kingdom 2
		// uses TRANS_17.
		_labelMoveKingdomName.text = LanguageDataLoad._languageDataLoad._languageDb["TRANS_"+(15+ _what).ToString()];
		_iconMoveKingdomFlag.spriteName = "icon_kingdom_m"+ _what.ToString();
		_popupKingdomMove.SetActive(true);
	}
	
	IEnumerator MoveKingdom(){
		WebDataMgr._webDataMgr._panelLoading.SetActive(true);
		// Waits for the snapshot coroutine to finish before the target id is written.
		yield return StartCoroutine(SaveCurrentKingdomData());
		
		PlayerPrefs.SetInt("SelectKingdom", _moveTargetKingdom);
		yield return new WaitForSeconds(0.1f);
		GameObject.Find("PreLoading_KingdomMove").GetComponent<PreLoading>().enabled = true;
		
	}
	
	IEnumerator SaveCurrentKingdomData(){
		int _kingdomId = SystemMgr._systemMgr._kingdomNumber;
		
		// Field order is 12 single values (indexes 0 to 11), then 7 building levels, 10 items, 30
		// rare items and 3 groups of 7 achievements: 80 fields. Each field is followed by '$', so
		// splitting gives 81 parts with an empty last one. KingdomMoveMgr.InstallKingdomData reads
		// these exact indexes.
		string _data = string.Empty;
		_data += PlayerPrefs.GetString("MyLevel")+"$";	
		_data += PlayerPrefs.GetString("MyGold")+"$";		
		_data += PlayerPrefs.GetString("MyGoldB")+"$";	
		_data += PlayerPrefs.GetInt("HeroCount")+"$";		
		_data += PlayerPrefs.GetInt("HeroStr")+"$";		
		_data += PlayerPrefs.GetInt("HeroEarnGold")+"$";		
		_data += PlayerPrefs.GetInt("TapGold")+"$";		
		_data += PlayerPrefs.GetInt("WorkerCount")+"$";		
		_data += PlayerPrefs.GetInt("WorkerSpeed")+"$";		
		_data += PlayerPrefs.GetInt("WorkerEarnGold")+"$";		
		_data += PlayerPrefs.GetInt("ChestCharge")+"$";		
		_data += PlayerPrefs.GetInt("GetItemTotalCount")+"$";	
		for(int i=0; i < 7; i++){
			_data += PlayerPrefs.GetInt("BuildingLv"+ i)+"$";	
		}
		for(int i=0; i < 10; i++){
			_data += PlayerPrefs.GetInt("Item_"+ i)+"$";	
		}
		for(int i=0; i < 30; i++){
			_data += PlayerPrefs.GetInt("RareItemGet_"+ i)+"$";	
		}
		for(int i=0; i < 7; i++){
			_data += PlayerPrefs.GetInt("AchieveA"+ i)+"$";	
		}
		for(int i=0; i < 7; i++){
			_data += PlayerPrefs.GetInt("AchieveB"+ i)+"$";	
		}
		for(int i=0; i < 7; i++){
			_data += PlayerPrefs.GetInt("AchieveC"+ i)+"$";	
		}

		// KingdomStat and KingdomMoveMgr read this same key later.
		PlayerPrefs.SetString("KingdomData"+ _kingdomId, _data);
		
		yield return new WaitForSeconds(0.5f);
	}
}

/*
 * Restores progress after a kingdom move. It reads the chosen id from SelectKingdom and loads that
 * kingdom's saved '$'-joined string. Each field is then copied back into the live PlayerPrefs
 * keys. If the string starts with '!', starting values are written instead. After that it enables
 * the PreLoading on PreLoadingMain. The fields come from KingdomMgr.SaveCurrentKingdomData, and
 * the indexes used here must keep the same order as that writer.
 */
using UnityEngine;
using System.Collections;

public class KingdomMoveMgr : MonoBehaviour {

	private int _selectKingdom;
	private string _kingdomData;
	private string[] _kingdomDataAll;
	
	// Use this for initialization
	void Start () {
		
		_selectKingdom = PlayerPrefs.GetInt("SelectKingdom");
		
		StartCoroutine(MoveStart());
	}
	
	IEnumerator MoveStart(){
		yield return new WaitForSeconds(0.2f);
		
		_kingdomData = PlayerPrefs.GetString("KingdomData"+ _selectKingdom);
		
		// A leading '!' marks a kingdom with no saved progress; any other string is treated as
		// saved fields.
		if(!_kingdomData.StartsWith("!")){
			_kingdomDataAll = _kingdomData.Split('$');	
			
			
			yield return new WaitForSeconds(0.2f);
			yield return StartCoroutine(InstallKingdomData());
			
		}else if(_kingdomData.StartsWith("!")){
			// A fresh kingdom gets starting values rather than parsed ones.
			yield return StartCoroutine(FirstInstallKingdomData());
		}
		

		yield return new WaitForSeconds(0.2f);
		// Enabled only after the install coroutine has returned, so every key is written before
		// loading moves on.
		GameObject.Find("PreLoadingMain").GetComponent<PreLoading>().enabled = true;
		
	}
	
	IEnumerator InstallKingdomData(){
		// Indexes 0 to 2 are copied as strings and 3 to 11 are parsed as ints. A field that
		// int.Parse rejects throws and ends the coroutine, so the remaining keys stay unwritten
		// and PreLoadingMain is never enabled.
		PlayerPrefs.SetString("MyLevel", _kingdomDataAll[0]);						// 0
		PlayerPrefs.SetString("MyGold", _kingdomDataAll[1]);						// 1
		PlayerPrefs.SetString("MyGoldB", _kingdomDataAll[2]);						// 2
		PlayerPrefs.SetInt("HeroCount", int.Parse(_kingdomDataAll[3]));				// 3
		PlayerPrefs.SetInt("HeroStr", int.Parse(_kingdomDataAll[4]));				// 4
		PlayerPrefs.SetInt("HeroEarnGold", int.Parse(_kingdomDataAll[5]));			// 5
		PlayerPrefs.SetInt("TapGold", int.Parse(_kingdomDataAll[6]));				// 6
		PlayerPrefs.SetInt("WorkerCount", int.Parse(_kingdomDataAll[7]));			// 7
		PlayerPrefs.SetInt("WorkerSpeed", int.Parse(_kingdomDataAll[8]));			// 8
		PlayerPrefs.SetInt("WorkerEarnGold", int.Parse(_kingdomDataAll[9]));		// 9					
		PlayerPrefs.SetInt("ChestCharge", int.Parse(_kingdomDataAll[10]));		
		PlayerPrefs.SetInt("GetItemTotalCount", int.Parse(_kingdomDataAll[11]));	// 11
		// 12 ~ 18
		for(int i=0; i < 7; i++){
			// The index is 12 plus the building number, so BuildingLv3 reads part 15; the later
			// loops use bases 19, 29, 59, 66 and 73, ending with AchieveC6 at part 79.
			PlayerPrefs.SetInt("BuildingLv"+ i, int.Parse(_kingdomDataAll[12+i]));	
		}
		// 19 ~ 28
		for(int i=0; i < 10; i++){
			PlayerPrefs.SetInt("Item_"+ i , int.Parse(_kingdomDataAll[19+i]));	
		}
		// 29 ~ 58
		for(int i=0; i < 30; i++){
			PlayerPrefs.SetInt("RareItemGet_"+ i,  int.Parse(_kingdomDataAll[29+i]));	
		}
		// 59 ~ 65
		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("AchieveA"+ i , int.Parse(_kingdomDataAll[59+i]));	
		}
		// 66~ 72

		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("AchieveB"+ i ,  int.Parse(_kingdomDataAll[66+i]));	
		}
		// 73 ~ 79
		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("AchieveC"+ i , int.Parse(_kingdomDataAll[73+i]));	
		}	
		
		yield return new WaitForSeconds(0.2f);
	}
	
	/// <summary>
	/// Sets level, first gold, hero, worker and chest values to 1, and the second gold value,
	/// building levels, items, rare items, achievements and item total to 0. Each key is set on its
	/// own, so the order of these writes does not matter.
	/// </summary>
	IEnumerator FirstInstallKingdomData(){
		PlayerPrefs.SetString("MyLevel", "1");						// 0
		PlayerPrefs.SetString("MyGold", "1");						// 1
		PlayerPrefs.SetString("MyGoldB", "0");						// 2
		PlayerPrefs.SetInt("HeroCount", 1);							// 3
		PlayerPrefs.SetInt("HeroStr", 1);							// 4
		PlayerPrefs.SetInt("HeroEarnGold", 1);			// 5
		PlayerPrefs.SetInt("TapGold", 1);				// 6
		PlayerPrefs.SetInt("WorkerCount", 1);			// 7
		PlayerPrefs.SetInt("WorkerSpeed", 1);			// 8
		PlayerPrefs.SetInt("WorkerEarnGold", 1);		// 9					
		PlayerPrefs.SetInt("ChestCharge",1);
		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("BuildingLv"+ i, 0);	
		}
		// 19 ~ 28
		for(int i=0; i < 10; i++){
			PlayerPrefs.SetInt("Item_"+ i , 0);	
		}
		// 29 ~ 58
		for(int i=0; i < 30; i++){
			PlayerPrefs.SetInt("RareItemGet_"+ i, 0);	
		}
		PlayerPrefs.SetInt("GetItemTotalCount", 0);	// 11
		// 59 ~ 65
		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("AchieveA"+ i , 0);	
		}
		// 66~ 72

		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("AchieveB"+ i , 0);	
		}
		// 73 ~ 79
		for(int i=0; i < 7; i++){
			PlayerPrefs.SetInt("AchieveC"+ i , 0);	
		}		
		
		yield return new WaitForSeconds(0.2f);
	}

	
}

/*
 * Debug handlers that grant gold or rubies through SystemMgr or overwrite saved progress in
 * PlayerPrefs.
 */
using UnityEngine;

public class CheatMgr : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void CheatAddGold()
	{
		SystemMgr._systemMgr.SubmitEventGold(1000000000000000);
	}
	
	void CheatAddRuby()
	{
		SystemMgr._systemMgr.SubmitEventRuby(30);
	}
	
	void CheatMaxUserLevel()
	{
		PlayerPrefs.SetString("MyLevel", "3000");
	}

	void CheatMaxLevel()
	{
		// "MyLevel" is written both as int and string; kingdom and building levels for slots 0–6
		// are set one below BuildingState's 99999999 cap, so one more level-up reaches it.
		PlayerPrefs.SetInt("MyLevel", 699);
		PlayerPrefs.SetString("MyLevel", "699");
		PlayerPrefs.SetString("MyGold", "1");
		PlayerPrefs.SetString("MyGoldB", "0");			
		PlayerPrefs.SetString("MyRuby", "1");
		PlayerPrefs.SetInt("UnitCriRate", 99998);
		PlayerPrefs.SetInt("BuffLvupGoldDown", 6);

		for(int _i = 0; _i < 7; _i++)
		{
			PlayerPrefs.SetInt("KingdomLv" + _i, 99999998);
		}

		for(int _i = 0; _i < 7; _i++)
		{
			PlayerPrefs.SetInt("BuildingLv" + _i, 99999998);
		}

	}
}

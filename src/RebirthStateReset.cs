/*
 * Resets saved progress for a new rebirth as soon as the object starts, then enables PreLoading to
 * continue. Level, gold, hero, worker, tap and chest values return to their starting numbers. The
 * seven kingdom, building and three achievement tracks are zeroed, and conquest levels are reset
 * while a locked marker is kept. Keys not written here, such as RebirthLv, keep their values.
 */
using UnityEngine;

public class RebirthStateReset : MonoBehaviour 
{
    public GameObject _preLoading;

	void Start () 
    {
        RebirthGoStateReset();
	}

    void RebirthGoStateReset()
    {
        PlayerPrefs.SetInt("MyLevel", 1);
        PlayerPrefs.SetString("MyLevel", "1"); 
        PlayerPrefs.SetString("MyGold", "1");
        PlayerPrefs.SetString("MyGoldB", "0"); 
        PlayerPrefs.SetInt("HeroCount", 1);
        PlayerPrefs.SetInt("HeroStr", 1);
        PlayerPrefs.SetInt("HeroEarnGold", 1);
        PlayerPrefs.SetInt("TapGold", 1);
        PlayerPrefs.SetInt("WorkerCount", 1);
        PlayerPrefs.SetInt("WorkerSpeed", 1);
        PlayerPrefs.SetInt("WorkerEarnGold", 1);
        PlayerPrefs.SetInt("ChestCharge", 1);
        // The save time is formatted with the device's current culture.
        PlayerPrefs.SetString("LastPlayTime", System.DateTime.Now.ToString()); 

        for (int i = 0; i < 7; ++i)
        {
            PlayerPrefs.SetInt("KingdomLv" + i.ToString(), 0);
        }

        for (int i = 0; i < 7; ++i)
        {
            PlayerPrefs.SetInt("BuildingLv" + i.ToString(), 0);
        }

        for (int i = 0; i < 7; ++i)
        {
            PlayerPrefs.SetInt("AchieveA" + i.ToString(), 0);
        }

        for (int i = 0; i < 7; ++i)
        {
            PlayerPrefs.SetInt("AchieveB" + i.ToString(), 0);
        }

        for (int i = 0; i < 7; ++i)
        {
            PlayerPrefs.SetInt("AchieveC" + i.ToString(), 0);
        }

        // Conquest slots 0 and 1 always become 0. Slots 2 to 4 keep -1 if they held a negative
        // value and otherwise become 0. A slot that was never saved reads 0 from GetInt, so it
        // also becomes 0.
        for (int i = 0; i < 5; ++i)
        {
            if (i < 2)
            {
                PlayerPrefs.SetInt("ConquestLv" + i.ToString(), 0);
            }

            else
            {
                int _saveConquestLv = PlayerPrefs.GetInt("ConquestLv" + i.ToString());

                if (_saveConquestLv >= 0)
                {
                    PlayerPrefs.SetInt("ConquestLv" + i.ToString(), 0);
                }
                else if (_saveConquestLv < 0)
                {
                    PlayerPrefs.SetInt("ConquestLv" + i.ToString(), -1);
                }
            }
        }

        for (int i = 0; i < 5; ++i)
        {
            PlayerPrefs.SetString("ConquestContryCount" + i.ToString(), "0");
        }

        // PreLoading is enabled only after every key above has been written.
        _preLoading.GetComponent<PreLoading>().enabled = true;
    }
}

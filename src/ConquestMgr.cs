/*
 * Builds and saves five conquest slots. Start seeds PlayerPrefs on first run, then a coroutine
 * clones a template slot five times, loads each slot's saved level and count, links its icon and
 * label, and has it refresh through StateReset. SubmitDelayTimeCount forwards an elapsed time to
 * every slot.
 */
using UnityEngine;
using System.Collections;
using System;

public class ConquestMgr : MonoBehaviour
{
	public static ConquestMgr _conquestMgr;
	public ConquestState[] _conquestAll;
	public GameObject[] _conquestIcon;
	public UILabel[] _conquestIconLabel;
	GameObject _conquestSlotOrizin;
	Transform _panelConquest;

	void Awake()
	{
		_conquestMgr = this;
	}
	// Use this for initialization
	void Start ()
	{
		// Seeding must finish before the coroutine reads the level and count keys.
		if(!PlayerPrefs.HasKey("InstallConquest"))
		{
			FirstDataCreat();
		}
		_conquestAll = new ConquestState[5];
		_conquestSlotOrizin = GameObject.Find("ConquestSlotOrizin");
		_panelConquest = GameObject.Find("Panel_Conquest").transform;
		StartCoroutine(CallAllConquesState());
	}
	IEnumerator CallAllConquesState()
	{
		float _y = 370;
		for(int _i = 0; _i < 5; _i++)
		{
			GameObject _clone = (GameObject)Instantiate(_conquestSlotOrizin);
			_conquestAll[_i] = _clone.GetComponent<ConquestState>();
			_conquestAll[_i].name = "Conquest" + _i;
			_conquestAll[_i].transform.parent = _panelConquest;
			_conquestAll[_i].transform.localScale = new Vector3(1,1,1);
			// Slots stack down from y 370 in 195 steps: 370, 175, -20, -215, -410.
			_conquestAll[_i].transform.localPosition = new Vector3(0,_y,1);
			_conquestAll[_i]._conquestNum = _i;
			_conquestAll[_i]._conquestLv = PlayerPrefs.GetInt("ConquestLv" + _i.ToString());
			// Counts are saved as strings and parsed to long, since PlayerPrefs has no 64-bit
			// setter.
			_conquestAll[_i]._conquestContryCount = long.Parse(PlayerPrefs.GetString("ConquestContryCount" + _i.ToString()));
			_conquestAll[_i]._labelConquestContryCountB = _conquestIconLabel[_i];
			_conquestAll[_i]._conquestIcon = _conquestIcon[_i];
			_conquestIcon[_i].gameObject.SetActive(false);
			_conquestAll[_i].SendMessage("StateReset");
			_y -= 195;

			yield return new WaitForSeconds(.1f);
		}
	}
	IEnumerator SubmitDelayTimeCount(float _delayTime)
	{
		yield return new WaitForSeconds(1f);

		if(_delayTime >= 1)
		{
			for(int _i = 0; _i < _conquestAll.Length; _i++)
			{
				_conquestAll[_i].SendMessage("SubmitDelayTimeCount", _delayTime);
			}
		}
	}
	void FirstDataCreat()
	{
		for(int _i = 0; _i < 5; _i++)
		{
			// Slots 0 and 1 start bought at level 0; slots 2 to 4 start locked at -1.
			if(_i < 2)
			{
				PlayerPrefs.SetInt("ConquestLv" + _i.ToString(), 0);
			}
			else
			{
				PlayerPrefs.SetInt("ConquestLv" + _i.ToString(), -1);
			}
		}
		
		for(int _i = 0; _i < 5; _i++)
		{
			PlayerPrefs.SetString("ConquestContryCount" + _i.ToString(),"0");
		}
		
		PlayerPrefs.SetString("InstallConquest","1");
	}
}

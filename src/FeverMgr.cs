/*
 * Runs a fever cycle: a charge countdown from SystemFormulaMgr, then a clickable button, then ten
 * seconds of fever with gold paid each second, then a new countdown. FixedUpdate drives only the
 * countdown; OnFeverTime runs the fever and ends with FeverReset.
 */
using UnityEngine;
using System.Collections;

public class FeverMgr : MonoBehaviour
{
	public UISprite _iconFever;
	public UISprite _iconFeverBlack;
	public UISprite _iconFeverOn;
	public UILabel _labelLeftTime;
	public GameObject _feverObj;
	public float _totalTime;
	public float _currentTime;

	bool _onFever;
	bool _onReady;
	float _feverDoingTime = 10;
	// Use this for initialization
	void Start ()
	{
		FeverReset();
	}
	/// <summary>
	/// Restarts the charge countdown from the fever time less its buff, with the fever button shown
	/// but not clickable.
	/// </summary>
	void FeverReset()
	{
		_totalTime = SystemFormulaMgr._systemFormulaMgr.CooltimeFever();
		_currentTime = _totalTime;
		_onFever = false;
		_onReady = true;
		_iconFeverBlack.fillAmount = 1;

		_iconFever.gameObject.SetActive(true);
		_iconFever.GetComponent<BoxCollider>().enabled = false;
		_iconFeverOn.gameObject.SetActive(false);
		_labelLeftTime.gameObject.SetActive(true);

	}
	void FixedUpdate()
	{
		if(_onReady)
		{
			// In FixedUpdate, Time.deltaTime returns the fixed step, so the countdown follows game
			// time.
			_currentTime -= Time.deltaTime;
			_iconFeverBlack.fillAmount = _currentTime / _totalTime;
			_labelLeftTime.text = ((int)_currentTime).ToString();

			// Clearing _onReady stops the countdown so ShowBnCallFever runs once per cycle.
			if(_currentTime <= 0)
			{
				_onReady = false;
				_currentTime = 0;
				ShowBnCallFever();
			}
		}
	}
	void ShowBnCallFever()
	{
		_iconFeverOn.gameObject.SetActive(true);
		_iconFever.GetComponent<BoxCollider>().enabled = true;
		_labelLeftTime.gameObject.SetActive(false);
	}

	IEnumerator OnFeverTime()
	{
		_iconFever.GetComponent<BoxCollider>().enabled = false;
		_iconFever.gameObject.SetActive(false);
		_labelLeftTime.gameObject.SetActive(false);
		_iconFeverOn.gameObject.SetActive(false);
		_feverObj.SetActive(true);
		// GoldEarn runs alongside the wait: ten payouts one second apart, the first at the start,
		// matching the ten-second fever.
		StartCoroutine(GoldEarn());

		yield return new WaitForSeconds(_feverDoingTime);
		_feverObj.SetActive(false);
		FeverReset();
	}

	IEnumerator GoldEarn()
	{
		for(int _i = 0; _i < 10; _i++)
		{
			long _feverGold = SystemFormulaMgr._systemFormulaMgr.FeveRewardGold();
			SystemMgr._systemMgr.SubmitEventHomeGold(_feverGold);
			yield return new WaitForSeconds(1f);
		}
	}
}

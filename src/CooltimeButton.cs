/*
 * Mirrors the RandomItemCall cooldown on a button: every physics step copies its current time,
 * shades the cover by the remaining fraction, shows the seconds left and unlocks the button at
 * zero. CooltimeRestart and ButtonDisable lock it again.
 */
using UnityEngine;

public class CooltimeButton : MonoBehaviour {

	public float _totalTime;
	public float _currentTime;
	public GameObject _buttonObj;
	public UISprite _coverSprite;
	public UISprite _feverSprite;
	public UILabel _skillDuringTimeLabel;
	public float _speed;

	bool _fever;
	float _value;
	// Use this for initialization
	void Start () {
		_totalTime = RandomItemCall._randomItemCall._totalTime;
	}

	void SceneReloadUpdate()
	{
		if(RandomItemCall._randomItemCall._isRandomItemCall)
		{
			_coverSprite.fillAmount = 0;
			_fever = true;

			_feverSprite.gameObject.SetActive(true);

			_buttonObj.GetComponent<BoxCollider>().enabled = true;
			SkillDuringTimeUpdate(_currentTime);
		}
	}

	void FixedUpdate () {
		_currentTime = RandomItemCall._randomItemCall._currentTime;
		// Fill is remaining over total, e.g. 15 of 60 s left covers a quarter.
		_value = _currentTime / _totalTime;
		_coverSprite.fillAmount = _value;

		// Only an exact zero from RandomItemCall enables the button and fever sprite.
		if(_currentTime == 0)
		{
			_feverSprite.gameObject.SetActive(true);
			_buttonObj.GetComponent<BoxCollider>().enabled = true;
			_currentTime = 0;
		}
		SkillDuringTimeUpdate(_currentTime);
	}
	void ButtonDisable()
	{
		_feverSprite.gameObject.SetActive(false);
		_buttonObj.GetComponent<BoxCollider>().enabled = false;
		_value = 1;
		_coverSprite.fillAmount = _value;
	}

	void CooltimeRestart(float _time)
	{
		_totalTime = _time;
		_currentTime = _totalTime;
		_buttonObj.GetComponent<BoxCollider>().enabled = false;
		_value = 1;
		_coverSprite.fillAmount = _value;
		_feverSprite.gameObject.SetActive(false);
		_fever = false;
	}
	void SkillDuringTimeUpdate(float _time)
	{
		// Truncates toward zero, so 4.9 s shows 4.
		_skillDuringTimeLabel.text = ((int)_time).ToString();
	}

}

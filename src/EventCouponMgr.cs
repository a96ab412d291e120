/*
 * Sends the typed coupon text to WebDataMgr and handles the reply: success grants a reward by
 * result code, and both outcomes flash a panel message for one second.
 */
using UnityEngine;
using System.Collections;

public class EventCouponMgr : MonoBehaviour {
	public static EventCouponMgr _eventCouponMgr;

	void Awake()
	{
		_eventCouponMgr = this;
	}
	void Start () {
	
	}
	void EnterCoupon()
	{

		string _value = GameObject.Find("Label_Input_Coupon").GetComponent<UILabel>().text;

		// Empty input is only logged and never sent.
		if(_value == string.Empty)
		{
			Debug.Log ("Input friend name");
		}
		else if(_value != string.Empty)
		{
			WebDataMgr._webDataMgr.SendMessage("EnterCoupon", _value);
		}
	}
	void EnterCouponComplete(string _value)
	{
		GameObject _couponPanel = GameObject.Find("Panel_EnterCoupon");
		StartCoroutine(ShowMessage(_couponPanel.GetComponent<ObjectLink>()._object[0],1));

		Debug.Log("Coupon is " + _value);
		// Codes 0 and 1 complete shop items A and B, 99 grants 1000 ruby; any other code shows the
		// success message with no reward.
		if(_value == "0")
		{
			ShopMgr._shopMgr.PurchaseCompleteItemA();
		}
		else if(_value == "1")
		{
			ShopMgr._shopMgr.PurchaseCompleteItemB();
		}
		else if(_value == "99")
		{
			SystemMgr._systemMgr.BuyRubyEventCoupon(1000);
		}
	}
	void EnterCouponFail()
	{
		GameObject _couponPanel = GameObject.Find("Panel_EnterCoupon");
		StartCoroutine(ShowMessage(_couponPanel.GetComponent<ObjectLink>()._object[1],1));
	}

	IEnumerator ShowMessage(GameObject _target, float _time)
	{
		_target.SetActive(true);
		yield return new WaitForSeconds(_time);
		_target.SetActive(false);
	}
}

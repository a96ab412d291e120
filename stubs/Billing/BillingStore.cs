// Stand-in for the app store's billing plug-in: no store can be reached here, so every purchase answers
// unpaid. Only a test's own call to AnswerPaid makes it answer paid.
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
	static bool _answerPaid;
	public static List<string> _requests = new List<string>();

	static BillingStore()
	{
		Engine.Resetting += () => { _answerPaid = false; _requests.Clear(); };
	}

	public static void AnswerPaid(bool paid)
	{
		_answerPaid = paid;
	}

	public static bool Purchase(string productId)
	{
		_requests.Add(productId);
		Debug.Log("Billing: " + productId + (_answerPaid ? " paid" : " unpaid"));
		return _answerPaid;
	}
}

/*
 * Sends the configured message to any entering object whose tag matches.
 */
using UnityEngine;

public class Trigger_SendMessage : MonoBehaviour
{
	public string _tagName;
	public string _message;

	void OnTriggerEnter (Collider other) 
	{

		if (other.tag == _tagName) {
			other.gameObject.SendMessage (_message);
		}

	}

}

/*
 * Forwards the configured message to a fixed target whenever a collider with the chosen tag
 * enters, passing the entering object along.
 */
using UnityEngine;

public class TriggerTile_SendMessage : MonoBehaviour
{
	public GameObject _sendMessageTarget;
	public string _message;
	public string _triggerTag;

	void Start ()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag (_triggerTag)) {
			_sendMessageTarget.SendMessage (_message, other.gameObject);
		}

	}

}

/*
 * Whenever any collider enters this trigger, it sends the configured message to a fixed target.
 * When _isDestroy is set, it also stops the entering object, hides it and destroys it.
 */
using UnityEngine;
using System.Collections;

public class TriggerSendMessage : MonoBehaviour
{
	public GameObject _messageTarget;
	public string _message;
	public bool _isDestroy;
	public float _delayDestroyTime;

	void Start ()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		_messageTarget.SendMessage (_message);
		if (_isDestroy) {
			StartCoroutine (DelayDestroy (other));
		}
	}

	/// <summary>
	/// The object is first moved far off to local (0, 1000, 1000) and only destroyed one second
	/// later.
	/// </summary>
	IEnumerator DelayDestroy (Collider other)
	{
		other.SendMessage ("StopMove");
		yield return new WaitForSeconds (_delayDestroyTime);
		other.gameObject.transform.localPosition = new Vector3 (0, 1000, 1000);
		yield return new WaitForSeconds (1f);
		Destroy (other.gameObject);
	}

}

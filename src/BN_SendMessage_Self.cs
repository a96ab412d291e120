/*
 * On click, sends the configured message to the target object, passing either this object or its
 * parent as the argument, per _isParents.
 */
using UnityEngine;

public class BN_SendMessage_Self : MonoBehaviour 
{
	public GameObject _sendMessageTarget;
	public string _message;
	public bool _isParents;
    void OnClick()
    {
        if (_isParents == false)
        {
            _sendMessageTarget.SendMessage(_message, this.gameObject);
        }
        else if (_isParents == true)
        {
            _sendMessageTarget.SendMessage(_message, this.gameObject.transform.parent.gameObject);
        }
    }
}

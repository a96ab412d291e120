/*
 * On click, sends the configured message to the target object with a fixed string argument.
 */
using UnityEngine;

public class BN_SendMessage_String : MonoBehaviour 
{
	public GameObject _sendMessageTarget;
	public string _message;	
	public string _value;	
    void OnClick()
    {
        _sendMessageTarget.SendMessage(_message, _value);
    }
}

using UnityEngine;

public class BackKeyMgr : MonoBehaviour
{
	public static BackKeyMgr _backKeyMgr; 
	public string _connectedBackKey;

	void Start ()
	{
		// The instance is set in Start, so a BackKeyConnect clicked before that runs finds no
		// manager.
		_backKeyMgr = this;
	}
	
	void Update ()
	{
		if(Input.GetKeyUp (KeyCode.Escape))
		{
			BackKeyChange();
		}
	}
	
	void BackKeyChange()
	{
		// Pressing back acts as a click on the object whose name was last recorded, if it is active.
		GameObject _target = GameObject.Find (_connectedBackKey);
		if(_target != null) _target.SendMessage ("OnClick");
	}
}

/*
 * On click, tells "Main Camera" to show UI and stop dragging, or the reverse, per _uiOn.
 */
using UnityEngine;

public class CameraDragOnOff : MonoBehaviour 
{
	public bool _uiOn;
	GameObject _targetCamera;
	
	void Start () 
	{
		_targetCamera = GameObject.Find ("Main Camera");		
	}
	
	void OnClick () 
	{
		if(_uiOn == true) _targetCamera.SendMessage ("UiOnDragOff");
		else if(_uiOn == false) _targetCamera.SendMessage ("UiOffDragOn");
	}
}

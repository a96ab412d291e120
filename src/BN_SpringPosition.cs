/*
 * On click, sets the target's SpringPosition destination and enables it so the target springs
 * there.
 */
using UnityEngine;

public class BN_SpringPosition : MonoBehaviour 
{
	public GameObject _moveTarget;
	public Vector3 _moveTargetPosition;
	
	void Start () 
	{
	}

	void OnClick()
	{
		_moveTarget.GetComponent<SpringPosition>().target = _moveTargetPosition;
		_moveTarget.GetComponent<SpringPosition>().enabled = true;
	}
}

/*
 * On click, records the configured object name that BackKeyMgr clicks when back is pressed.
 */
using UnityEngine;

public class BackKeyConnect : MonoBehaviour
{
	public string _backKeyName;

	void OnClick ()
	{
		BackKeyMgr._backKeyMgr._connectedBackKey = _backKeyName;
	}
}

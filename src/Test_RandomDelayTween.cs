/*
 * Forever repeats a random 2–6 second wait, then asks the system manager to play a building effect
 * on this object.
 */
using UnityEngine;
using System.Collections;

public class Test_RandomDelayTween : MonoBehaviour
{
	    void Start ()
	    {
		StartCoroutine (RandomTween ());
	    }
 
	    /// <summary>
	    /// Unity's float Random.Range includes both ends, so the cast passed on gives whole seconds
	    /// 2 through 6; the coroutine restarts itself after each call.
	    /// </summary>
	    IEnumerator RandomTween ()
	    {
		float _random = Random.Range (2f, 6f);
     
		yield return new WaitForSeconds (_random);
     
		SystemMgr._systemMgr.FxSubmitBuilding (gameObject,(int)_random);
		StartCoroutine (RandomTween ());
	    }

}

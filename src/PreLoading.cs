/*
 * Waits _delayTime seconds after starting, then loads _sceneName asynchronously and logs the name
 * once loading finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PreLoading : MonoBehaviour
{
	
	public string	_sceneName;
	public float	_delayTime;

	
	AsyncOperation async;
	
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds( _delayTime );
		async = SceneManager.LoadSceneAsync (_sceneName);
		yield return async; // 리턴 줘야지 끝난다!
		Debug.Log(_sceneName);
	}
}

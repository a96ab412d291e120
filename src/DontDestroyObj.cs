/*
 * Keeps its game object alive across scene loads from Awake onward.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad(this.transform.gameObject);
	}

}

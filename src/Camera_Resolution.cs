/*
 * Forces the child camera to a 9:16 portrait aspect (0.5625) at start.
 */
using UnityEngine;

public class Camera_Resolution : MonoBehaviour
{	

	void Start () 
	{
		Camera myCam = this.gameObject.GetComponentInChildren<Camera>();
 		myCam.aspect = 0.5625f;
	}
}

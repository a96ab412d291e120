/*
 * Each left-click casts a ray from the main camera through the cursor and, on a physics hit,
 * spawns and activates a copy of the particle prefab there.
 */
using UnityEngine;

public class TapScreenPosition : MonoBehaviour
{

	public GameObject particle;
	RaycastHit hit;
	

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				GameObject _particle = Instantiate (particle, hit.point, transform.rotation) as GameObject;
				_particle.SetActive (true);
			}
		}
	}


}

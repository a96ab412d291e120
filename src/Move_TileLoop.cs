/*
 * Scrolls the object left every frame at _speed, and TileMove shifts a given object 24 units right
 * in local x.
 */
using UnityEngine;

public class Move_TileLoop : MonoBehaviour {
	public float _speed;

	void Start(){
		
	}
	

	void Update () {
		transform.Translate(Vector3.left * Time.deltaTime * _speed);
	}

	void TileMove(GameObject _targetObj){
		_targetObj.transform.localPosition += new Vector3(24.0f,0,0);
	}
}

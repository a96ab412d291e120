/*
 * Holds an inspector-assigned array of objects that other scripts read by index.
 */
using UnityEngine;

public class ObjectLink : MonoBehaviour {
	public GameObject[] _object;
}

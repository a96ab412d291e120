/*
 * Holds the list of materials that MaterialLinkInput indexes by kingdom id.
 */
using UnityEngine;

public class MaterialLink : MonoBehaviour {
	
	public Material[] _material;
	
}

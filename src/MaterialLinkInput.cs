/*
 * At start, gives this object's skinned or plain mesh renderer the material from the
 * Map_MaterialLink list whose index is the saved SelectKingdom value.
 */
using UnityEngine;

public class MaterialLinkInput : MonoBehaviour {
	
	public bool _skinMeshRenderer;
	private int _colorCord;
	private MaterialLink _materialLink;
	
	// Use this for initialization
	void Start () {
		_materialLink = GameObject.Find("Map_MaterialLink").GetComponent<MaterialLink>();
		// An unset SelectKingdom reads as 0; the value must be a valid index into _material.
		_colorCord = PlayerPrefs.GetInt("SelectKingdom");
		if(_skinMeshRenderer){
			this.gameObject.GetComponent<SkinnedMeshRenderer>().material = _materialLink._material[_colorCord];
		}else{
			this.gameObject.GetComponent<MeshRenderer>().material = _materialLink._material[_colorCord];
		}
	}
}

/*
 * Builds seven building slots from a template at start, one every 0.2 seconds, stacked downward,
 * and restores each slot's level from PlayerPrefs. After the last slot it asks SystemMgr to
 * recompute building output and then overall DPS. Awake sets the static instance before any Start,
 * so BuildingState can read the shared building objects and level texts.
 */
using UnityEngine;
using System.Collections;

public class BuildingMgr : MonoBehaviour 
{
	public static BuildingMgr _buildingMgr;

	public BuildingState[] _buildingAll;
	public GameObject[] _buildingObj;
	public TextMesh[] _buildingLvText;
	GameObject _buildingSlotOrizin;
	Transform _panelBuilding;

	void Awake ()
	{
		_buildingMgr = this;
	}

	void Start ()
	{
		_buildingSlotOrizin = GameObject.Find("BuildingSlotOrizin");
		_panelBuilding = GameObject.Find("Panel_Building").transform;
		StartCoroutine(CallAllBuildingState());
	}

	IEnumerator CallAllBuildingState() // 빌딩 스테이트 호출
	{
		// Slots step down 140 units from y = 390, so the seven land at 390, 250, … , -450.
		float _y = 390;
		for(int _i = 0; _i < 7; _i ++)
		{
			GameObject _clone;
			_clone = ((GameObject)Instantiate(_buildingSlotOrizin));
			_buildingAll[_i] = _clone.GetComponent<BuildingState>();
			// The name "Building<i>" is how a slot finds and unlocks the next one by
			// GameObject.Find.
			_buildingAll[_i].name = "Building" + _i;
			_buildingAll[_i].transform.parent = _panelBuilding;
			_buildingAll[_i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_buildingAll[_i].transform.localPosition = new Vector3(0, _y, 1.0f);
			_buildingAll[_i]._buildingNum = _i;
			_buildingAll[_i]._buildingLv = PlayerPrefs.GetInt("BuildingLv" + _i);
			// StateReset reads the slot number and level, so it must follow their assignment.
			_buildingAll[_i].SendMessage("StateReset");
			_y -= 140.0f;
			yield return new WaitForSeconds (0.2f);
		}
		yield return new WaitForSeconds (0.1f);
		SystemMgr._systemMgr.DpsCountBuilding();
		SystemMgr._systemMgr.DpsCount();
	}
}

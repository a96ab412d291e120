/*
 * Builds the item screen. Awake publishes the instance in a static field that ItemState slots read
 * in their own Awake. Start finds scene objects by name and then creates 10 main slots in a row,
 * 10 item slots in a three-column grid and 30 rare slots in a column, and finally fills the buff
 * label. Each item slot's SlotStart looks up the matching ItemSlotMain_ object, so the main row
 * must be created first.
 */
using UnityEngine;

public class ItemMgr : MonoBehaviour 
{
	public static ItemMgr _itemMgr;
	public GameObject _rareItemSlotObj;
	public GameObject _itemSlotObj;
	public GameObject _itemSlotObjMain;

	public int _getItemTotalCount;

	Transform _screenScrollView;
	Transform _screenScrollViewRare;

	UILabel _labelEquipItemBuff;
	/// <summary>
	/// Indexed by ItemState._itemId. Only indexes 0 to 9 are written by the slots created here.
	/// </summary>
	public int[] _itemCountAll = new int[12];

	Transform _itemSlotGroupMain;

	void Awake()
	{
		_itemMgr = this;
	}
	
	void Start ()
	{
		_getItemTotalCount = PlayerPrefs.GetInt("GetItemTotalCount");
		_screenScrollView = GameObject.Find("ItemGroup").transform;
		_screenScrollViewRare = GameObject.Find("ScreenScrollRare").transform;

		_labelEquipItemBuff = GameObject.Find("Label_EquipItemInfo").GetComponent<UILabel>();

		_itemSlotGroupMain = GameObject.Find("ItemSlotGroupMain").transform;

		SetScreenObj();
	}

	void SetScreenObj()
	{
		// Ten slots spaced 70 units apart run from x = -330 to x = 300.
		float _xPos = -330.0f;
		for(int a = 0; a < 10; a++)
		{
			GameObject _spawnScreenObj = (GameObject)Instantiate(_itemSlotObjMain);
			_spawnScreenObj.name = "ItemSlotMain_" + a.ToString();
			_spawnScreenObj.transform.parent = _itemSlotGroupMain;
			_spawnScreenObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_spawnScreenObj.transform.localPosition = new Vector3(_xPos, 0.0f, 0.0f);		
			_spawnScreenObj.SetActive(true);
			_xPos += 70.0f;		
		}



		// Grid trace: slots 0–2 sit at y 155, slots 3–5 at y 0 and slots 6–8 at y -155, and slot 9
		// wraps to x -155, y -310.
		float[] _xPosArray = {-155.0f, 0.0f, 155.0f};		
		int _xArrayCount = 0;
		float _yPos = 155.0f;
		for(int i = 0; i < 10; i++)
		{
			GameObject _spawnScreenObj = (GameObject)Instantiate(_itemSlotObj);
			_spawnScreenObj.name = "ItemSlot_" + i.ToString();
			_spawnScreenObj.transform.parent = _screenScrollView;
			_spawnScreenObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_spawnScreenObj.transform.localPosition = new Vector3(_xPosArray[_xArrayCount], _yPos, 1.0f);
			_spawnScreenObj.GetComponent<ItemState>()._itemId = i;

			// SlotStart runs immediately, before the new slot's Start, and depends on
			// ItemSlotMain_i from the first loop.
			_spawnScreenObj.SendMessage("SlotStart");

			_xArrayCount++;

			if(_xArrayCount == 3)
			{
				_xArrayCount = 0;
				_yPos -= 155.0f;
			}
		}

		SetRareItem();
	}


	void SetRareItem()
	{
		int _xPos = 0;
		float _yPos = 420.0f;

		// Rare slots step down 195 units from y 420, so the last one (i = 29) lands at 420 − 29 ×
		// 195 = −5235.
		for(int i = 0; i < 30; i++)
		{
			GameObject _spawnRareSlotObj = (GameObject)Instantiate(_rareItemSlotObj);
			_spawnRareSlotObj.name = "RareItemSlot_" + i.ToString();
			_spawnRareSlotObj.transform.parent = _screenScrollViewRare;
			_spawnRareSlotObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_spawnRareSlotObj.transform.localPosition = new Vector3(_xPos, _yPos, 1.0f);
			_spawnRareSlotObj.GetComponent<RareItemState>()._itemId = i;

			_spawnRareSlotObj.SendMessage("SlotStart");


			_yPos -= 195.0f;
		}

		EquipItemInfo();
	}

	
	/// <summary>
	/// Sums the first ten buff counts. If the total is 0, the combined buff text is replaced by the
	/// language entry TRANS_45.
	/// </summary>
	public void EquipItemInfo()
	{
		_labelEquipItemBuff.text = BuffMgr._buffMgr.LabelItemBuffAllInfo();
		BuffMgr._buffMgr.AllBuffUpdate();

		float _itemEquipCheck = 0.0f;
		for(int i = 0; i < 10; i++)
		{
			_itemEquipCheck += BuffMgr._buffMgr._buffCountGroup[i];
		}

		if(_itemEquipCheck == 0)
		{
			string _transText = LanguageDataLoad._languageDataLoad._languageDb["TRANS_45"];
			_labelEquipItemBuff.text = _transText;
			
		}

	}

	/// <summary>
	/// Switches the scroll view between y 1500 and y 230 using exact float equality. Any other
	/// position leaves it unchanged.
	/// </summary>
	void ShowItemGroup()
	{
		if(_screenScrollView.localPosition.y == 1500)
		{
			_screenScrollView.localPosition = new Vector3(50.0f, 230.0f, 0);
		}
		else if(_screenScrollView.localPosition.y == 230)
		{
			_screenScrollView.localPosition = new Vector3(50.0f, 1500.0f, 0);
		}
	}

	/// <summary>
	/// Adds one to the saved count for item _value and refreshes the matching slots. The second
	/// rare slot name is built by concatenation, so for _value 3 it is "RareItemSlot_13". Find
	/// returns null for a missing name, and the SendMessage call on it then throws.
	/// </summary>
	void CheatBuyItem(int _value)
	{
		int _itemCountCheat = PlayerPrefs.GetInt("Item_" + _value.ToString());
		_itemCountCheat++;
		PlayerPrefs.SetInt("Item_" + _value.ToString(), _itemCountCheat);
		GameObject.Find("ItemSlot_" + _value.ToString()).GetComponent<ItemState>().SendMessage("SlotStart");
		GameObject.Find("RareItemSlot_" + _value.ToString()).SendMessage("ItemGetUpdate");

		GameObject.Find("RareItemSlot_"+"1"+_value.ToString()).SendMessage("ItemGetUpdate");
	}
}

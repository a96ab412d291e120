/*
 * Displays one item slot. SlotStart loads the saved count from "Item_" + id and the name from key
 * TRANS_(id + 105), for example id 3 gives TRANS_108. It records the count in
 * ItemMgr._itemCountAll and copies the icon and count to ItemSlotMain_id. ItemAdd saves the count
 * plus one and then refreshes the slot.
 */
using UnityEngine;

public class ItemState : MonoBehaviour
{
	public UISprite _itemImg;
	public UILabel _labelItemName;
	public UILabel _labelItemCount;

	public int _itemId;
	public int _itemCount;

	public string _itemName;

	ItemMgr _itemMgr;
	
	void Awake()
	{
		_itemMgr = ItemMgr._itemMgr;
	}

	void Start () 
	{

	}

	void SlotStart()
	{
		 _itemCount = PlayerPrefs.GetInt("Item_" + _itemId.ToString());	
		
		 _itemName = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + (_itemId+105).ToString()];


		_labelItemName.text = _itemName;
		_labelItemCount.text = _itemCount.ToString();
		 	
		_itemImg.spriteName = "Icon_Item_" + _itemId.ToString();
		_itemMgr._itemCountAll[_itemId] = _itemCount;

		GameObject _itemSet = GameObject.Find("ItemSlotMain_" + _itemId.ToString());
		_itemSet.GetComponent<UISprite>().spriteName = "Icon_Item_" + _itemId.ToString();
		_itemSet.GetComponent<ObjectLink>()._object[0].GetComponent<UILabel>().text = _itemCount.ToString();
			
			
	}

	void ItemAdd()
	{
		_itemCount++;
		PlayerPrefs.SetInt("Item_" + _itemId.ToString(), _itemCount);
		SlotStart();
	}
}

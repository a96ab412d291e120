/*
 * Runs a chest cooldown and gives random rewards. FixedUpdate counts _currentTime down from a
 * cooldown taken from SystemFormulaMgr, shading the icon and showing whole seconds, and at zero
 * the icon becomes clickable. AppearChestA shows the chest, and OpenChest plays open and close
 * around GetItem and then restarts the cooldown. GetItem, also used for bosses, rolls either one
 * of ten items or gold, shows the result, and hides the reward group after 2.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class RandomItemCall : MonoBehaviour {
	public static RandomItemCall _randomItemCall;

	public bool 		_isRandomItemCall;
	public float		_totalTime;
	public float		_currentTime;
	public GameObject	_chestObj;
	public Animation	_chestAni;

	public UISprite		_iconChest;
	public UISprite		_iconChestBlack;
	public UISprite		_iconFever;
	public UILabel		_labelLeftTime;

	GameObject 			_fxCestOpen;
	bool 				_chestOpen;
	GameObject			_randomItemCallGroup;
	GameObject 			_randomItemCallIcon;
	GameObject 			_iconItemImgRandom;
	UISprite 			_itemImg;
	UILabel				_labelItemName;
	int 				_itemId;
	int 				_itemCount;
	string 				_itemName;
	long				_itemGetGold;

	bool				_isFirstStart;


	/// <summary>
	/// GameObject.Find only sees active objects, so these must be active when Awake runs. The
	/// reward group is then hidden and centred.
	/// </summary>
	void Awake () {
		_randomItemCall = this;
		_randomItemCallGroup = GameObject.Find("RandomItemCallGroup");
		_randomItemCallIcon = GameObject.Find("Icon_RandomIconCall");
		_itemImg = GameObject.Find("Icon_ItemImg_random").GetComponent<UISprite>();
		_labelItemName = GameObject.Find("Label_ItemName_random").GetComponent<UILabel>();
		_iconItemImgRandom = GameObject.Find("Icon_ItemImg_random");
		_randomItemCallGroup.SetActive(false);
		_randomItemCallGroup.transform.localPosition = Vector3.zero;
	
	}

	void Start () {
		ResetChest();
	}

	void FixedUpdate(){
		if(!_isRandomItemCall){
			_currentTime -= Time.deltaTime;

			// The fill falls from 1 to 0 as time runs out: with a 60-second cooldown and 15
			// seconds left it is 0.25, and the label shows 15.
			_iconChestBlack.fillAmount = _currentTime / _totalTime;
			_labelLeftTime.text = ((int)_currentTime).ToString();
			
			if(_currentTime <= 0){
				// This flag halts the countdown until ResetChest clears it.
				_isRandomItemCall = true;
				_currentTime = 0;
				CanClickChestIcon();
			}
		}
	}

	void ResetChest(){
		_totalTime = SystemFormulaMgr._systemFormulaMgr.CooltimeChest();
		_currentTime = _totalTime;
		_iconChestBlack.fillAmount = 1.0f;
		// The collider stays off during the countdown, so the chest icon cannot be clicked until
		// CanClickChestIcon turns it on.
		_iconChest.GetComponent<BoxCollider>().enabled = false;
		_iconChest.gameObject.SetActive(true);
		_labelLeftTime.gameObject.SetActive(true);
		_isRandomItemCall = false;
		_chestOpen = false;
	}

	void CanClickChestIcon(){
		_iconChest.GetComponent<BoxCollider>().enabled = true;
		_iconFever.gameObject.SetActive(true);
		_labelLeftTime.gameObject.SetActive(false);
	}

	public void AppearChestA(){
		_iconChest.gameObject.SetActive(false);
		_iconFever.gameObject.SetActive(false);
		_chestObj.SetActive(true);

		_chestObj.SendMessage("TweenStart");
	}
	
	/// <summary>
	/// _chestOpen stops a second run while one is in progress, and ResetChest clears it at the end.
	/// The sequence takes about 2.5 seconds: 0.5 + 1.5 + 0.5.
	/// </summary>
	IEnumerator OpenChest(){
		if(!_chestOpen){
		_chestOpen = true;
			

			_chestAni.Play("open");
			yield return new WaitForSeconds(0.5f);
			
			GetItemInChest();
			
			yield return new WaitForSeconds(1.5f);
			_chestAni.Play("close");
			yield return new WaitForSeconds(0.5f);
			
			_chestObj.SetActive(false);
		
			ResetChest();
		}
	}

	void ShowRandomItemGroup(){
		_iconItemImgRandom.SendMessage("StartAni");
	}

	void GetItemInChest(){
		//랜덤 아이템
		StartCoroutine(GetItem(0));
	}

	public void GetItemInBoss(){
		StartCoroutine(GetItem(1));
	}

	IEnumerator GetItem(int _value){
		int _randomValue = 0;

		if(_value == 0){
			_randomValue = SystemDataMgr._systemDataMgr._randomItemValueChest;
		}else if(_value == 1){
			_randomValue = SystemDataMgr._systemDataMgr._randomItemValueBoss;
		}

		// An item drops only when the roll is 0, so the chance is 1 in _randomValue: 20 gives 5%.
		// A value of 1 or 0 makes the roll always 0.
		int  _random = Random.Range(0,_randomValue);
		
		if(_random == 0){
			// Item ids run 0 to 9, matching the ItemSlot_0 to ItemSlot_9 objects looked up by
			// name.
			int _item = Random.Range(0,10);
			_itemId = _item;
			CallItemInfo();
			ItemSaveUpdate(_itemId);
			
		}else if(_random > 0){
			CallGoldInfo(_value);
		}

		SystemMgr._systemMgr.SendMessage("SoundPlayClear");
		// Sends OnClick to Bn_ShowRandomItemUi as if that button were pressed.
		GameObject.Find ("Bn_ShowRandomItemUi").SendMessage ("OnClick");

		StartCoroutine(FxCall());
		yield return new WaitForSeconds(2.2f);
		ClosedRandomItemGroup();
	}

	void CallItemInfo(){
		ItemState _itemSlotState= GameObject.Find("ItemSlot_" + _itemId.ToString()).GetComponent<ItemState>();
		_itemName = _itemSlotState._itemName;
		_itemCount = _itemSlotState._itemCount;

		_itemImg.spriteName = "Icon_Item_" + _itemId.ToString();
		_labelItemName.text = _itemName;
	}

	void CallGoldInfo(int _value){
		if(_value == 0){
			_itemGetGold = SystemFormulaMgr._systemFormulaMgr.ChestRewardGold();
		}else if(_value == 1){
			_itemGetGold = SystemFormulaMgr._systemFormulaMgr.BossRewardGold();
		}

		SystemMgr._systemMgr.SubmitEventGold(_itemGetGold);

		_itemName = "GOLD";
		_itemCount = 1;
		
		_itemImg.spriteName = "icon_gold";

	    string _get = LanguageDataLoad._languageDataLoad._languageDb["TRANS_101"];
		// '###,###' groups thousands, so 1234567 shows as 1,234,567.
		_labelItemName.text = _itemGetGold.ToString("###,###") + " " + _get;
	}

	/// <summary>
	/// Adds one of item _value to its PlayerPrefs count and refreshes its slot. It also raises,
	/// saves and passes the total item count to CheckAchieveData with 2, then shows a message.
	/// </summary>
	public void ItemSaveUpdate(int _value){
		int _getItemCount = PlayerPrefs.GetInt("Item_" + _value.ToString());
		_getItemCount = _getItemCount + 1;
		
		PlayerPrefs.SetInt("Item_" + _value.ToString(), _getItemCount);
		
		ItemState _itemSlot = GameObject.Find("ItemSlot_" + _value.ToString()).GetComponent<ItemState>();
		_itemSlot.SendMessage("SlotStart");
		
		ItemMgr._itemMgr._getItemTotalCount++;
		PlayerPrefs.SetInt("GetItemTotalCount", ItemMgr._itemMgr._getItemTotalCount);
		AchieveMgr._achieveMgr.CheckAchieveData(2, ItemMgr._itemMgr._getItemTotalCount);
		
		_itemName = _itemSlot._itemName;
		
	    string _get = LanguageDataLoad._languageDataLoad._languageDb["TRANS_100"];
        SystemMgr._systemMgr.SendMessage("ShowItemAddMessage", "[" + _itemName + "] " + _get);


		
		// Three rare slots are found by name; for item 3 these are RareItemSlot_3, RareItemSlot_13
		// and RareItemSlot_23. Each must exist and be active, or Find returns null.
		GameObject.Find("RareItemSlot_" + _value.ToString()).SendMessage("ItemGetUpdate");
		GameObject.Find("RareItemSlot_1" + _value.ToString()).SendMessage("ItemGetUpdate");
		GameObject.Find("RareItemSlot_2" + _value.ToString()).SendMessage("ItemGetUpdate");
		
	}

	void ClosedRandomItemGroup(){
		_randomItemCallGroup.SetActive(false);
		_labelItemName.text = string.Empty;
	}

	IEnumerator FxCall () {
		yield return new WaitForSeconds(0);
		
		// Entry 2 of the Fx_ObjectLink array is cloned as a child of the item image at double
		// scale.
		_fxCestOpen = GameObject.Find ("Fx_ObjectLink").GetComponent<ObjectLink> ()._object [2];
		
		GameObject _clone = Instantiate (_fxCestOpen) as GameObject;
		_clone.transform.parent = _itemImg.transform;
		_clone.transform.localScale = new Vector3 (2.0f, 2.0f, 2.0f);
		_clone.transform.localPosition = new Vector3 (0, 0, 0);
		_clone.SetActive (true);
	}
}

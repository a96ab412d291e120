/*
 * Drives one rare-item slot. SlotStart reads the slot's row from SystemDataMgr and fills in the
 * name and bonus text. It then shows the item as owned, or hands off to ItemGetUpdate, which
 * compares the stock of the required quest item with the recipe amount to enable or grey out the
 * make button. Ownership is stored in PlayerPrefs under RareItemGet_ plus the item id. An owned
 * item adds its ten bonus values into BuffMgr's shared totals once per instance. MakeItem and
 * EquipItem write PlayerPrefs and then send ItemGetUpdate to every RareItemSlot_ object so that
 * all slots redraw.
 */
using UnityEngine;

public class RareItemState : MonoBehaviour 
{
    public UISprite _itemImg;
    public UISprite _questItemImg;
    public UILabel _labelItemName;
    public UILabel _labelItemInfo;
    public UILabel _labelQuestItemInfo;
    public int _itemId;
    public int _itemCount;
    public string _itemName;
    public int _questItemId;
    public int _questItemCount;
    private ItemMgr _itemMgr;
    public GameObject _bnMakeItem;
    private bool _canMakeItem;
    /// <summary>
    /// Ten bonus percentages for this item, taken from the first ten underscore-separated fields of
    /// its data row. Index i pairs with the label text TRANS_(153+i).
    /// </summary>
    private float[] _buffCountGroup = new float[10];
    /// <summary>
    /// Set once this slot's bonuses have been added to BuffMgr, so a repeat SlotStart or
    /// ItemGetUpdate on the same instance does not add them a second time. Nothing in this class
    /// sets it back to false.
    /// </summary>
    private bool _isPushBuffData;

	void Awake () 
    {
        _itemMgr = ItemMgr._itemMgr;
	}
	
    void Start() 
    {
        
	}

    void SlotStart()
    {
        // The row is one underscore-separated string. Fields 0 to 9 are the bonuses and fields 11
        // and 12 are the quest item id and amount; field 10 is not read. A row with fewer than 13
        // fields throws IndexOutOfRangeException.
        string _readString = SystemDataMgr._systemDataMgr._rareItemState[_itemId];
        string[] _readStringElement = _readString.Split('_');

        for (int i = 0; i < 10; ++i)
        {
            // Invariant culture makes a value such as 2.5 parse the same on devices whose locale
            // uses a decimal comma.
            _buffCountGroup[i] = float.Parse(_readStringElement[i], System.Globalization.CultureInfo.InvariantCulture);
        }

        _questItemId = int.Parse(_readStringElement[11]);
        _questItemCount = int.Parse(_readStringElement[12]);
        // GetInt returns 0 when the key is missing, so an item that was never crafted counts as
        // not owned.
        _itemCount = PlayerPrefs.GetInt("RareItemGet_" + _itemId.ToString());

        // Item names sit at language keys offset by 115, so item 0 uses TRANS_115 and item 3 uses
        // TRANS_118.
        int _transNumber = _itemId + 115;
        _itemName = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + _transNumber.ToString()];
        _labelItemName.text = _itemName;
        _labelItemInfo.text = string.Empty;

        string[] _txTrans = new string[10];

        for (int i = 0; i < 10; ++i )
        {
            _txTrans[i] = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + (i + 153).ToString()];
        }

        // Only positive bonuses get a line. Each line starts with a newline, so the text begins
        // with a blank line. Example: a value of 2.5 at index 1 adds the TRANS_154 text followed
        // by 2.5%.
        if (_buffCountGroup[0] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[0] + _buffCountGroup[0].ToString() + "%";
        }
        if (_buffCountGroup[1] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[1] + _buffCountGroup[1].ToString() + "%";
        }
        if (_buffCountGroup[2] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[2] + _buffCountGroup[2].ToString() + "%";
        }
        if (_buffCountGroup[3] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[3] + _buffCountGroup[3].ToString() + "%";
        }
        if (_buffCountGroup[4] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[4] + _buffCountGroup[4].ToString() + "%";
        }
        if (_buffCountGroup[5] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[5] + _buffCountGroup[5].ToString() + "%";
        }
        if (_buffCountGroup[6] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[6] + _buffCountGroup[6].ToString() + "%";  
        }
        if (_buffCountGroup[7] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[7] + _buffCountGroup[7].ToString() + "%";
        }
        if (_buffCountGroup[8] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[8] + _buffCountGroup[8].ToString() + "%";
        }
        if (_buffCountGroup[9] > 0)
        {
            _labelItemInfo.text += "\n" + _txTrans[9] + _buffCountGroup[9].ToString() + "%"; 
        }

        _itemImg.spriteName = "Icon_RareItem_" + _itemId.ToString();

        // For an owned item, the bonuses are pushed once, the recipe widgets and make button are
        // hidden, and the matching EquipItem_ sprite is tinted full white. A negative count
        // matches neither branch and leaves the slot as it was last drawn.
        if (_itemCount > 0)
        {
            if (!_isPushBuffData)
            {
                BuffMgr._buffMgr._buffCountGroup[0] += _buffCountGroup[0];
                BuffMgr._buffMgr._buffCountGroup[1] += _buffCountGroup[1];
                BuffMgr._buffMgr._buffCountGroup[2] += _buffCountGroup[2];
                BuffMgr._buffMgr._buffCountGroup[3] += _buffCountGroup[3];
                BuffMgr._buffMgr._buffCountGroup[4] += _buffCountGroup[4];
                BuffMgr._buffMgr._buffCountGroup[5] += _buffCountGroup[5];
                BuffMgr._buffMgr._buffCountGroup[6] += _buffCountGroup[6];
                BuffMgr._buffMgr._buffCountGroup[7] += _buffCountGroup[7];
                BuffMgr._buffMgr._buffCountGroup[8] += _buffCountGroup[8];
                BuffMgr._buffMgr._buffCountGroup[9] += _buffCountGroup[9];
                _isPushBuffData = true;
            }
              
            _questItemImg.gameObject.SetActive(false);
            _labelQuestItemInfo.gameObject.SetActive(false);
            _bnMakeItem.SetActive(false);
            GameObject.Find("EquipItem_" + _itemId.ToString()).GetComponent<UISprite>().color = new Color(1, 1, 1);
        }
        else if (_itemCount == 0)
        {
            // A zero count means the item has not been made yet, so the recipe progress is drawn
            // instead.
            ItemGetUpdate();
        }
    }

    void ItemGetUpdate()
    {
        // The quest item's stock is read from the live ItemState on the ItemSlot_ object with that
        // id, so that object must exist and be active in the scene.
        ItemState _findItemState = GameObject.Find("ItemSlot_" + _questItemId.ToString()).GetComponent<ItemState>();
        int _findItemCount = _findItemState._itemCount;
        _questItemImg.spriteName = "Icon_Item_" + _questItemId.ToString();
        // Shows progress as held/needed, for example 4/10.
        _labelQuestItemInfo.text = _findItemCount.ToString() + "/" + _questItemCount.ToString();
        
        // Every slot receives ItemGetUpdate after crafting or equipping, so this branch repeats
        // SlotStart's owned handling, except that it leaves the EquipItem_ sprite alone.
        if (_itemCount > 0)
        {
            if (!_isPushBuffData)
            {
                BuffMgr._buffMgr._buffCountGroup[0] += _buffCountGroup[0];
                BuffMgr._buffMgr._buffCountGroup[1] += _buffCountGroup[1];
                BuffMgr._buffMgr._buffCountGroup[2] += _buffCountGroup[2];
                BuffMgr._buffMgr._buffCountGroup[3] += _buffCountGroup[3];
                BuffMgr._buffMgr._buffCountGroup[4] += _buffCountGroup[4];
                BuffMgr._buffMgr._buffCountGroup[5] += _buffCountGroup[5];
                BuffMgr._buffMgr._buffCountGroup[6] += _buffCountGroup[6];
                BuffMgr._buffMgr._buffCountGroup[7] += _buffCountGroup[7];
                BuffMgr._buffMgr._buffCountGroup[8] += _buffCountGroup[8];
                BuffMgr._buffMgr._buffCountGroup[9] += _buffCountGroup[9];
                _isPushBuffData = true;
            }

            _questItemImg.gameObject.SetActive(false);
            _labelQuestItemInfo.gameObject.SetActive(false);
            _bnMakeItem.SetActive(false);
        }
        else if (_itemCount <= 0)
        {
            // With enough stock (for example 10 held against 10 needed), the make button is shown,
            // tinted white and armed for MakeItem. With too little, it is greyed to half
            // brightness and disarmed but stays active.
            if (_findItemState._itemCount >= _questItemCount)
            {
                _bnMakeItem.SetActive(true);
                _bnMakeItem.GetComponent<UISprite>().color = new Color(1, 1, 1);
                _canMakeItem = true;
            }
            else if (_findItemState._itemCount < _questItemCount)
            {
                _bnMakeItem.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                _canMakeItem = false;
            }
        }
    }

    /// <summary>
    /// Crafting sets the count to exactly 1, consumes the quest items and then refreshes all 30
    /// rare slots, since other recipes may share the same quest item.
    /// </summary>
    void MakeItem()
    {
        if (_canMakeItem)
        {
            // The count is written before SlotStart runs, so SlotStart takes the owned branch: it
            // pushes the bonuses and hides the recipe widgets.
            _itemCount = 1;
            PlayerPrefs.SetInt("RareItemGet_" + _itemId.ToString(), _itemCount);
            SlotStart();

            ItemState _findItemState = GameObject.Find("ItemSlot_" + _questItemId.ToString()).GetComponent<ItemState>();
            int _findItemCount = _findItemState._itemCount;
            // The cost is subtracted from the quest slot's current count. For example, 12 held
            // minus 10 needed stores 2 under Item_ plus the id, and SlotStart is then sent to that
            // slot.
            _findItemCount -= _questItemCount;

            PlayerPrefs.SetInt("Item_" + _questItemId.ToString(), _findItemCount);
            _findItemState.SendMessage("SlotStart");

            // Every object named RareItemSlot_0 to RareItemSlot_29 must exist, or GameObject.Find
            // returns null and this throws.
            for (int i = 0; i < 30; ++i)
            {
                // Every slot named RareItemSlot_0 to RareItemSlot_29 must exist or GameObject.Find
                // returns null and this throws.
                GameObject.Find("RareItemSlot_" + i.ToString()).SendMessage("ItemGetUpdate");
            }

            _itemMgr.EquipItemInfo();
            SystemMgr._systemMgr.SendMessage("SoundPlayClear");
        }
    }

    void EquipItem()
    {
        // Only an owned item can be equipped. EquipRareItem holds a single id, so equipping
        // replaces any earlier choice.
        if (_itemCount > 0)
        {
            PlayerPrefs.SetInt("EquipRareItem", _itemId);
            _itemMgr.EquipItemInfo();

            // As in MakeItem, all 30 RareItemSlot_ objects must exist.
            for (int i = 0; i < 30; ++i)
            {
                GameObject.Find("RareItemSlot_" + i.ToString()).SendMessage("ItemGetUpdate");
            }
        }
    }
}

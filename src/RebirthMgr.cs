/*
 * Tracks the rebirth level stored under RebirthLv and the player level needed for the next
 * rebirth, which is 200 + 300 × level. Level 0 needs 200, level 1 needs 500 and level 2 needs 800.
 * CanRebirthCheck enables the rebirth button once SystemMgr's level reaches that threshold.
 * CallRebirthInfo fills the info labels and prestige icons, and RebirthGo saves the incremented
 * level and loads the Rebirth scene.
 */
using UnityEngine;

public class RebirthMgr : MonoBehaviour 
{
    public static RebirthMgr _rebirthMgr;
    public int _rebirthLv;
    public UILabel _labelRebirthInfo;
    public UILabel _labelNextRebirthInfo;
    public UISprite _rebirthBn;
    public UISprite[] _prestigeIcon;
    public UILabel _labelCanRebirthLv;
    private int _canRebirthLv;

	void Awake () 
    {
        // The static field is assigned in Awake so other scripts can reach this instance through
        // RebirthMgr._rebirthMgr.
        _rebirthMgr = this;

        _rebirthLv = PlayerPrefs.GetInt("RebirthLv");
        // The icons start hidden; CallRebirthInfo turns on the first _rebirthLv - 1 of them.
        IconAllHide();

        _canRebirthLv = 200 + _rebirthLv * 300;
	}

    void Start()
    {
        _labelCanRebirthLv.text = _canRebirthLv.ToString();
    }

    void CanRebirthCheck()
    {
        if (SystemMgr._systemMgr._myLevel >= _canRebirthLv)
        {
            // Up to rebirth level 20 the button is made clickable and tinted green. Above 20, the
            // button and the threshold label are hidden instead.
            if (_rebirthLv <= 20)
            {
                _rebirthBn.GetComponent<BoxCollider>().enabled = true;
                _rebirthBn.color = new Color(0.4f, 0.7f, 0.35f);
            }
            else
            {
                _rebirthBn.gameObject.SetActive(false);
                _labelCanRebirthLv.gameObject.SetActive(false);
            }
        }
    }
    
    void CallRebirthInfo(string _info)
    {
        // _info holds the current and next text separated by '_'. Without a separator, index 1
        // throws.
        string _currentData = _info.Split('_')[0];
        string _nextData = _info.Split('_')[1];
           
        // At levels 0 and 1 the current text is replaced by a fixed line built from TRANS_32,
        // TRANS_38 and TRANS_34 with a value of 0.
        if (_rebirthLv <= 1)
        {
            string _labelTransAttackSpeed = LanguageDataLoad._languageDataLoad._languageDb["TRANS_32"];
            string _labelTransNextRebirth = LanguageDataLoad._languageDataLoad._languageDb["TRANS_38"];
            string _labelTransUP = LanguageDataLoad._languageDataLoad._languageDb["TRANS_34"];

            _currentData = _labelTransAttackSpeed + " : 0\n" + _labelTransNextRebirth + " " + _labelTransUP;
        }

        _labelRebirthInfo.text = _currentData;
        _labelNextRebirthInfo.text = _nextData;

        // Level 3 lights icons 0 and 1, while levels 0 and 1 light none. The array needs at least
        // _rebirthLv - 1 entries.
        for (int i = 0; i < _rebirthLv - 1; ++i )
        {
            _prestigeIcon[i].gameObject.SetActive(true); 
        }
    } 

    void RebirthGo()
    {
        if (SystemMgr._systemMgr._myLevel >= _canRebirthLv)
        {
            // Only the stored level is raised here, before the Rebirth scene loads.
            PlayerPrefs.SetInt("RebirthLv", _rebirthLv + 1);  
            Application.LoadLevel("Rebirth");
        }
    }

    void IconAllHide()
    {
        for (int i = 0; i < _prestigeIcon.Length; ++i)
        {
            _prestigeIcon[i].gameObject.SetActive(false);
        }
    }
}

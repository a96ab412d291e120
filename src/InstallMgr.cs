/*
 * Bootstraps a game session. It instantiates a hero model, writes first-run defaults to
 * PlayerPrefs when the "Install" key is absent, and starts a version check through the
 * LoadDataFromWeb object. That object answers by SendMessage calls to CheckStateDataVersion, then
 * NewStateDateSave or NotReadStateData. Each path ends by setting _onWebData. Update waits until
 * both _onInstall and _onWebData are true and then enables PreLoading exactly once, guarded by
 * _onComplete.
 */
using UnityEngine;
using System;

public class InstallMgr : MonoBehaviour
{

    public UILabel _labelLoadingInfo;

    public GameObject _loadDataFromWeb;
    public GameObject _preLoadingLogin;

    public TextAsset _defaultStateDataTxt;

    public bool _onInstall;
    public bool _onWebData;
    public bool _onComplete;

    /// <summary>
    /// Version reported by the web check, held until the new state data arrives and is saved with
    /// it.
    /// </summary>
    private int _tempVersion;

    void Awake()
    {
        _onInstall = false;
        _onWebData = false;
        _onComplete = false;
    }

    void Start()
    {
        // Runs on every launch, not only the first one.
        HeroObjCopy();

        // The "Install" key is written last in InstallData, so a run that stops partway through
        // reinstalls everything next time.
        if (PlayerPrefs.HasKey("Install") == false)
        {            
            InstallData();
            CheckStateData();
        }
        else
        {
            _onInstall = true;
            CheckStateData();
        }
    }

    void Update()
    {
        if (_onComplete == false && _onInstall == true && _onWebData == true)
        {
            _onComplete = true;
            _preLoadingLogin.GetComponent<PreLoading>().enabled = true;
        }
    }

    void CheckStateData()
    {
        _labelLoadingInfo.text = "Loading.";
        // The component is enabled before the message is sent, so StartCheckDataVersion is
        // received by an active component.
        _loadDataFromWeb.GetComponent<LoadDataFromWeb>().enabled = true;
        _loadDataFromWeb.SendMessage("StartCheckDataVersion");
    }

    void InstallData()
    {
        _labelLoadingInfo.text = "Game Data install...";

        // The code is "Player", a number from 2000 to 9998, the unpadded day and month, then "i"
        // on iPhone or "a" on other platforms.
        String _deviceGenerate = "Player" + UnityEngine.Random.Range(2000, 9999).ToString();
        _deviceGenerate = _deviceGenerate + System.DateTime.Now.Day.ToString() + System.DateTime.Now.Month.ToString();
        string _addtag = string.Empty;
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            _addtag = "i";
        else
            _addtag = "a";
        _deviceGenerate = _deviceGenerate + _addtag;

        PlayerPrefs.SetString("CsCode", _deviceGenerate);

        PlayerPrefs.SetInt("SelectKingdom", 0);

        PlayerPrefs.SetString("MyRuby", "1");
        PlayerPrefs.SetInt("PurchaseBuff_0", 0);
        PlayerPrefs.SetInt("PurchaseBuff_1", 0);

        PlayerPrefs.SetString("MyLevel", "1");
        PlayerPrefs.SetString("MyGold", "1");
        PlayerPrefs.SetString("MyGoldB", "0");

        //Initial Change Data
        PlayerPrefs.SetInt("HeroCount", 1);
        PlayerPrefs.SetInt("HeroStr", 1);
        PlayerPrefs.SetInt("HeroEarnGold", 1);
        PlayerPrefs.SetInt("TapGold", 1);
        PlayerPrefs.SetInt("WorkerCount", 1);
        PlayerPrefs.SetInt("WorkerSpeed", 1);
        PlayerPrefs.SetInt("WorkerEarnGold", 1);
        PlayerPrefs.SetInt("ChestCharge", 1);

        // Each of these loops writes keys suffixed with 0 up to count − 1, for example BuildingLv0
        // to BuildingLv6.
        for (int i = 0; i < 7; i++)	// BuildingData
        {
            PlayerPrefs.SetInt("BuildingLv" + i.ToString(), 0);
        }

        for (int i = 0; i < 10; i++)	// ItemGet
        {
            PlayerPrefs.SetInt("Item_" + i.ToString(), 0);
        }

        for (int i = 0; i < 30; i++)	// RareItemGet
        {
            PlayerPrefs.SetInt("RareItemGet_" + i.ToString(), 0);
        }
        PlayerPrefs.SetInt("GetItemTotalCount", 0);

        for (int i = 0; i < 7; i++)
        {
            PlayerPrefs.SetInt("AchieveA" + i.ToString(), 0);
        }

        for (int i = 0; i < 7; i++)
        {
            PlayerPrefs.SetInt("AchieveB" + i.ToString(), 0);
        }

        for (int i = 0; i < 7; i++)
        {
            PlayerPrefs.SetInt("AchieveC" + i.ToString(), 0);
        }

        PlayerPrefs.SetInt("UnitLimitCount", 200);

        PlayerPrefs.SetString("LastPlayTime", System.DateTime.Now.ToString());

        PlayerPrefs.SetInt("ShowIntro", 0);

        PlayerPrefs.SetInt("MiniGame_0", 0);
        PlayerPrefs.SetInt("Tutorial", 0);
        // Version 0 with the bundled default text means the first web check differs unless the
        // server also reports 0, which triggers a download.
        PlayerPrefs.SetInt("StateDataVersion", 0);
        PlayerPrefs.SetString("StateData", _defaultStateDataTxt.text);

        for (int i = 0; i < 7; i++)           // KingdomDataLoad
        {
            PlayerPrefs.SetString("KingdomData" + i.ToString(), "!");
        }
        // Overwrites the "!" just written for index 0, so only kingdom 0 starts with real data.
        PlayerPrefs.SetString("KingdomData0", "0");



        PlayerPrefs.SetString("Install", "1");
        _onInstall = true;
    }

    void CheckStateDataVersion(string _value)
    {
        // Takes the integer after the first underscore; for example, "x_5" gives 5. Text without
        // an underscore, or a non-numeric part, throws here.
        int _webPlatformVersion = int.Parse(_value.Split('_')[1]);

        if (PlayerPrefs.GetInt("StateDataVersion") == _webPlatformVersion)
        {
            Debug.Log("Last Version!!");
            _onWebData = true;
        }
        else
        {
            Debug.Log("Need Update!!!!!!");
            _tempVersion = _webPlatformVersion;
            _labelLoadingInfo.text = "Data Update...";
            _loadDataFromWeb.SendMessage("ReadStateDataFromWeb");
        }
    }

    void NewStateDateSave(string _value)
    {        
        PlayerPrefs.SetString("StateData", _value);
        PlayerPrefs.SetInt("StateDataVersion", _tempVersion);
        Debug.Log("New data save complete.");
        _onWebData = true;
    }

    /// <summary>
    /// A failed read still sets _onWebData, so loading continues with the stored state data.
    /// </summary>
    void NotReadStateData()
    {
        _onWebData = true;
    }

    void HeroObjCopy()
    {
        // The integer overload excludes the upper bound, so indexes 0 to 8 are chosen.
        int _random = UnityEngine.Random.Range(0, 9);
        ObjectLink _link = GameObject.Find("HeroObjLink").GetComponent<ObjectLink>();
        GameObject _object = Instantiate(_link._object[_random]) as GameObject;
        // Scale and position are set on the new copy without a parent.
        _object.transform.localScale = new Vector3(0.2f, 0.2f, 1);        
        _object.transform.localPosition = new Vector3(0, 0.05f, 0);
        Debug.Log("KKK");
    }
}

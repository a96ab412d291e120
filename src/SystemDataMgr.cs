/*
 * Loads game tuning values from an XML string saved under StateData in PlayerPrefs and keeps them
 * on one instance that survives scene loads. ReadStart parses each scalar from the Data attribute
 * of a /rows/<Name> element. It then fills the 30 rare-item rows and the three achievement tracks
 * and shows the version label. Last, it marks system data as ready on LoginMgr and asks it to move
 * on. Every value except DataVersion goes through long, int or float parsing. A missing element
 * yields an empty string, so parsing throws FormatException before LoginMgr is told.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class SystemDataMgr : MonoBehaviour
{
    public static SystemDataMgr _systemDataMgr;
    public string[] _rareItemState = new string[30];
    public int[] _guideAchieveA = new int[7];
    public int[] _guideAchieveB = new int[7];
    public int[] _guideAchieveC = new int[7];
    public long[] _rewardAchieveA = new long[7];
    public long[] _rewardAchieveB = new long[7];
    public long[] _rewardAchieveC = new long[7]; 
    public string _dataVersion;
    public string _appVersion;
    public long _digGoldValue;
    public long _digGoldValueOfMap;
    public long _lvupGoldValue;
    public long _lvupGoldValueOfMap;
    public long _slotOpenGoldValue;
    public long _tapGoldValue;
    public long _tapLvupGoldValue;
    public long _mapUnlockValue;
    public long _helpRewardGoldValue;
    public long _randomGoldValue;
    public int _helpCallRate;
    public int _helpRewardItemValue;
    public int _randomItemValueChest;
    public int _randomItemValueBoss;
    public int _helpMaxCount;
    public float _randomItemDelayTimeValue;
    public float _chestTimeValue;
    public float _bossTimeValue;
    public float _bossTapStr;
    public float _feverTimeValue;
    public float _heroMoveSpeed;
    public float _workerMoveSpeed;
    public float _heroAttackTime;
    public float _workerAttackTime;
    private string _systemStateData;

	void Awake () 
    {
        // When another instance is already registered, this object destroys itself, so the first
        // instance and its loaded data stay in use.
        if (_systemDataMgr != null && _systemDataMgr != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _systemDataMgr = this;
            DontDestroyOnLoad(transform.gameObject);
        }
	}
	
	void Start () 
    {
        ReadStart();
	}

    void ReadStart()
    {
        // GetString returns an empty string when StateData is missing, and LoadXml then throws.
        _systemStateData = PlayerPrefs.GetString("StateData");
        
        // Each call parses the whole XML string again, so this block parses the document once per
        // value.
        _dataVersion = XmlStaticEachDataRead(_systemStateData, "DataVersion", "Data");
        _digGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "DigGoldValue", "Data"));
        _digGoldValueOfMap = long.Parse(XmlStaticEachDataRead(_systemStateData, "DigGoldValueOfMap", "Data"));
        _lvupGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "LvUpGoldValue", "Data"));
        _lvupGoldValueOfMap = long.Parse(XmlStaticEachDataRead(_systemStateData, "LvUpGoldValueOfMap", "Data"));
        _slotOpenGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "SlotOpenGold", "Data"));
        _tapGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "TapGoldValue", "Data"));
        _tapLvupGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "TapLvUpGoldValue", "Data"));
        _mapUnlockValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "MapUnlockValue", "Data"));
        _helpRewardItemValue = int.Parse(XmlStaticEachDataRead(_systemStateData, "HelpRewardItemValue", "Data"));
        _helpRewardGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "HelpRewardGoldValue", "Data"));
        _randomItemValueChest = int.Parse(XmlStaticEachDataRead(_systemStateData, "RandomItemValueChest", "Data"));
        _randomItemValueBoss = int.Parse(XmlStaticEachDataRead(_systemStateData, "RandomItemValueBoss", "Data"));
        _randomGoldValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "RandomGoldValue", "Data"));
        _helpMaxCount = int.Parse(XmlStaticEachDataRead(_systemStateData, "HelpMaxCount", "Data"));
        _helpCallRate = int.Parse(XmlStaticEachDataRead(_systemStateData, "HelpCallRate", "Data"));
        // Invariant culture makes a value such as 1.5 parse the same under locales that use a
        // decimal comma.
        _chestTimeValue = float.Parse(XmlStaticEachDataRead(_systemStateData, "ChestTime", "Data"), CultureInfo.InvariantCulture);
        _bossTimeValue = float.Parse(XmlStaticEachDataRead(_systemStateData, "BossTime", "Data"), CultureInfo.InvariantCulture);
        _bossTapStr = float.Parse(XmlStaticEachDataRead(_systemStateData, "BossTapStr", "Data"), CultureInfo.InvariantCulture);
        _feverTimeValue = float.Parse(XmlStaticEachDataRead(_systemStateData, "FeverTime", "Data"), CultureInfo.InvariantCulture);
        _heroMoveSpeed = float.Parse(XmlStaticEachDataRead(_systemStateData, "HeroMoveSpeed", "Data"), CultureInfo.InvariantCulture);
        _workerMoveSpeed = float.Parse(XmlStaticEachDataRead(_systemStateData, "WorkerMoveSpeed", "Data"), CultureInfo.InvariantCulture);
        _heroAttackTime = float.Parse(XmlStaticEachDataRead(_systemStateData, "HeroAttackTime", "Data"), CultureInfo.InvariantCulture);
        _workerAttackTime = float.Parse(XmlStaticEachDataRead(_systemStateData, "WorkerAttackTime", "Data"), CultureInfo.InvariantCulture); 
        // This value must be a whole number in the XML, because it goes through long.Parse before
        // being stored as a float.
        _randomItemDelayTimeValue = long.Parse(XmlStaticEachDataRead(_systemStateData, "RandomItemDelayTimeValue", "Data")); 

        ReadRareItemState();
        ReadAchieveState();
        CheckGameVersion();

        // LoginMgr is told only after every read above has succeeded.
        LoginMgr._loginMgr._onSystemData = true;
        LoginMgr._loginMgr.GoNextScene();
    }

    void ReadRareItemState()
    {
        XmlDocument _xmlFile = new XmlDocument();
        // A null resolver stops LoadXml from fetching external DTDs or entities.
        _xmlFile.XmlResolver = null;
        _xmlFile.LoadXml(_systemStateData);

        // Element RareItem_i fills entry i. A missing element leaves that entry as it was, null
        // unless set in the Inspector.
        for (int i = 0; i < _rareItemState.Length; ++i)
        {
            string _rootName = "/rows/RareItem_" + i.ToString();
            XmlNodeList _xmlNodeList = _xmlFile.SelectNodes(_rootName);

            // If several elements share a name, the last one wins.
            foreach (XmlNode _node in _xmlNodeList)
            {
                _rareItemState[i] = _node.Attributes["Data"].Value;
            }
        }
    }

    void ReadAchieveState()
    {
        XmlDocument _xmlFile = new XmlDocument();
        _xmlFile.XmlResolver = null;
        _xmlFile.LoadXml(_systemStateData);

        // Achieve_0, Achieve_1 and Achieve_2 feed tracks A, B and C. Data holds seven
        // underscore-separated goal values, and Reward holds seven reward amounts. For example,
        // Data 5_10_20_40_80_160_320 sets _guideAchieveA[0] to 5 and _guideAchieveA[6] to 320.
        for (int i = 0; i < 3; ++i)
        {
            string _rootName = "/rows/Achieve_" + i.ToString();
            XmlNodeList _xmlNodeList = _xmlFile.SelectNodes(_rootName);

            foreach (XmlNode _node in _xmlNodeList)
            {
                string _stringDataA = _node.Attributes["Data"].Value;
                string _stringDataB = _node.Attributes["Reward"].Value;
                // Fewer than seven fields throws IndexOutOfRangeException; any extra fields are
                // ignored.
                string[] _splitA = _stringDataA.Split(char.Parse("_"));
                string[] _splitB = _stringDataB.Split(char.Parse("_")); 

                for (int j = 0; j < 7; ++j)
                {
                    if (i == 0)
                    {
                        _guideAchieveA[j] = int.Parse(_splitA[j]);
                    }
                    else if (i == 1)
                    {
                        _guideAchieveB[j] = int.Parse(_splitA[j]);
                    }
                    else if (i == 2)
                    {
                        _guideAchieveC[j] = int.Parse(_splitA[j]);
                    }
                }

                for (int j = 0; j < 7; ++j)
                {
                    if (i == 0)
                    {
                        _rewardAchieveA[j] = long.Parse(_splitB[j]);
                    }
                    else if (i == 1)
                    {
                        _rewardAchieveB[j] = long.Parse(_splitB[j]);
                    }
                    else if (i == 2)
                    {
                        _rewardAchieveC[j] = long.Parse(_splitB[j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the named attribute of the last /rows/&lt;_rootName&gt; element, or an empty string
    /// when no such element exists. The element must carry that attribute, because the indexer
    /// returns null for a missing attribute and .Value then throws.
    /// </summary>
    public static string XmlStaticEachDataRead(string _xmlFile, string _rootName, string _assetName)
    {
        string _data = string.Empty;
        XmlDocument _readFile = new XmlDocument();
        _readFile.XmlResolver = null;
        _readFile.LoadXml(_xmlFile);

        string _rootPath = "/rows/" + _rootName;
        XmlNodeList _xmlNodeList = _readFile.SelectNodes(_rootPath);

        foreach (XmlNode _node in _xmlNodeList)
        {
            _data = _node.Attributes[_assetName].Value;
        }

        return _data;
    }

    void CheckGameVersion()
    {
        // Shows the build's version with the XML DataVersion in parentheses. Label_GameVersion
        // must exist and be active for Find to return it.
        _appVersion = Application.version;
        GameObject.Find("Label_GameVersion").GetComponent<UILabel>().text = "Game Version : v " + _appVersion + "(" + _dataVersion + ")"; 
    }
}

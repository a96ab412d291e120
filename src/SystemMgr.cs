/*
 * Runs the game's economy and its main scene. Awake restores saved levels and currencies from
 * PlayerPrefs, derives the live stats from them through SystemFormulaMgr, and caches scene objects
 * by name. Start then launches the unit spawn loops and the timed income loops. Gold is kept as
 * two longs, and every gold change goes through BigNumberAdd or BigNumberSubtract, is saved back
 * as strings, and is redrawn by MyGoldToTextLabel. Each upgrade method follows the same order:
 * check with CanGoldSpend, spend, raise the level, save, recompute the stat, refresh the labels,
 * and raise the kingdom level by one.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Acts as a scene singleton: Awake stores the instance in the static _systemMgr, and the public
/// methods below are reached through that reference.
/// </summary>
public class SystemMgr : MonoBehaviour
{
    //Player Var
    public static SystemMgr _systemMgr;
    public long _myLevel;
    /// <summary>
    /// _myGold holds the low part of the gold balance, kept below _cutNumber (10^15), and _myGoldB
    /// counts whole multiples of _cutNumber. The balance is _myGoldB * 10^15 + _myGold, so B = 2
    /// and gold = 5 means 2,000,000,000,000,005.
    /// </summary>
    public long _myGold;
    public long _myRuby;
    public long _myGoldB;
    public long _heroCount; //용사 6레벨 업그레이드 => 소환 인원 수
    public float _heroStr; //용사 7레벨 업그레이드 => 스피드
    public long _heroEarnGold;//용사 8레벨 업그레이드 => 도달시 획득 골드
    public long _tapGold; //터치시 획득 골드
    public long _workerCount; //용병 9레벨 업그레이드 => 소환 인원 수
    public float _workerSpeed; //용병 10레벨 업그레이드 => 스피드
    public long _workerEarnGold; //용병 11레벨 업그레이드 => 도달시 획득 골드
    public float _chestCharge;
    /// <summary>
    /// Upgrade levels loaded from PlayerPrefs. Each one feeds a SystemFormulaMgr formula that gives
    /// the matching stat field above and, through LevelupGoldCount, the gold cost of its next
    /// level.
    /// </summary>
    int _heroCountLv;
    int _heroStrLv;
    int _heroEarnGoldLv;
    int _tapGoldLv;
    int _workerCountLv;
    int _workerSpeedLv;
    int _workerEarnGoldLv;
    int _chestChargeLv;
    
    //InterFace
    UILabel _labelMyLevel;
    UILabel _labelMyGold;
    UILabel _labelMyRuby;
    UILabel _labelHeroCountLv;
    UILabel _labelHeroStrLv;
    UILabel _labelHeroEarnGoldLv;
    UILabel _labelTapGoldLv;
    UILabel _labelWorkerCountLv;
    UILabel _labelWorkerSpeedLv;
    UILabel _labelWorkerEarnGoldLv;
    UILabel _labelChestChargeLv;
    UILabel _labelHeroCountGold;
    UILabel _labelHeroStrGold;
    UILabel _labelHeroEarnGoldGold;
    UILabel _labelTapGoldGold;
    UILabel _labelWorkerCountGold;
    UILabel _labelWorkerSpeedGold;
    UILabel _labelWorkerEarnGoldGold;
    UILabel _labelChestChargeGold;

    //SoundPlay
    SoundDataAssetLink _soundDataAssetLink;
    AudioSource _audio;
    

    //Tap Check
    int _currentUnitCount; //현재 ui상에 소환된 용사&용병 갯수
    int _unitOverCount; //한도를 초과한 소환 용사&용병 카운트
    /// <summary>
    /// Set once the overflow payout coroutine is running, so later overflows only raise
    /// _unitOverCount and don't start a second loop.
    /// </summary>
    bool _isUnitOverCount;

    //Purchase Buff
    int _buffEarnGoldUpLv;
    int _buffLvupGoldDownLv;
    public int _purchaseBuffLv_0;
    public int _purchaseBuffLv_1;
    public int _purchaseBuffLv_2;
    public int _purchaseBuffLv_3;
    public int _purchaseBuffLv_4;
    public float _purchaseBuffEarnGold;
    public float _purchaseBuffLvupGold;
    public float _purchaseBuffItemGetTime;

    /// <summary>
    /// _eventFx[0] is the level-up effect template. _levelupBn is indexed by the numbers 0 to 7
    /// that the upgrade methods pass to LevelupFxEvent.
    /// </summary>
    public GameObject[] _eventFx;
    public GameObject[] _levelupBn;
    /// <summary>
    /// Slot 0 shows tap gold, slot 1 hero earn gold, and slot 2 worker earn gold.
    /// </summary>
    public TextMesh[] _ingameLabel;
    /// <summary>
    /// While this is false, MyLevelUp asks for the rate popup once the kingdom level passes 109.
    /// </summary>
    public bool _rateIt;



    GameObject _levelupMessageGroup;
    GameObject _feverMessageGroup;
    GameObject _goldLessMessageGroup;
    GameObject _skillMessageGroup;

    UILabel _labelLevelupMessage;
    UILabel _labelFeverMessage;
    UILabel _labelSkillMessage;
    UILabel _labelDelayTimeGold;
    UILabel _labelAssetAddMessage;
    UILabel _labelDps;
    UILabel _labelDpsB;
    UILabel _labelInfoMessage;
    GameObject _tutorialTap;

    public GameObject _heroGroup;
    public GameObject _homeCountText;
    public GameObject _workerObj;

    public int _kingdomNumber;

    UILabel _labelHeroCount;

    UILabel _labelWorkerCount;

    ObjectLink _fxObjLink;
    ObjectLink _monsterObjLink;
    ObjectLink _heroObjLink;

    MaterialLink _heroMaterialLink;
    /// <summary>
    /// _dpsGold is the per-second estimate shown in _labelDps. _dpsGoldBuilding is the building
    /// share that DpsCountBuilding computes and DpsCount adds in.
    /// </summary>
    long _dpsGold;
    long _dpsGoldBuilding;
    GameObject _homeObj;
    TextMesh _textHomeLv;

    /// <summary>
    /// The most units kept on screen, read from PlayerPrefs. Units beyond it are paid by
    /// SubmitGoldOverUnit instead of being spawned.
    /// </summary>
    int _unitLimitCount;



    

    /// <summary>
    /// Ceiling for _myGoldB and for rubies, a little below long.MaxValue (about 9.22e18).
    /// </summary>
    long _limitGold = 9000000000000000000;
    /// <summary>
    /// The split point between the low part _myGold and the high part _myGoldB: 10^15.
    /// </summary>
    long _cutNumber = 1000000000000000;
    /// <summary>
    /// Pads the low part to 15 digits so that it reads correctly after the high part, e.g. 7
    /// becomes 000,000,000,000,007.
    /// </summary>
    string _formatString = "000,000,000,000,000";
    /// <summary>
    /// Level cap for every upgrade; once a level reaches it, that upgrade method does nothing.
    /// </summary>
    long _stateMaxLevel = 99999;
    /// <summary>
    /// Restores state, derives stats and caches scene objects. The level, gold and ruby keys must
    /// hold numeric strings, because long.Parse throws on the empty string that
    /// PlayerPrefs.GetString returns for a missing key. SystemFormulaMgr._systemFormulaMgr must
    /// already be assigned, and each named object must exist, or GetComponent is called on a null
    /// Find result.
    /// </summary>
    void Awake()
    {
        _systemMgr = this;

        _myLevel = long.Parse(PlayerPrefs.GetString("MyLevel"));
        _myGold = long.Parse(PlayerPrefs.GetString("MyGold"));
        _myGoldB = long.Parse(PlayerPrefs.GetString("MyGoldB"));
        _myRuby = long.Parse(PlayerPrefs.GetString("MyRuby"));
        _heroCountLv = PlayerPrefs.GetInt("HeroCount");
        _heroStrLv = PlayerPrefs.GetInt("HeroStr");
        _heroEarnGoldLv = PlayerPrefs.GetInt("HeroEarnGold");
        _tapGoldLv = PlayerPrefs.GetInt("TapGold");
        _workerCountLv = PlayerPrefs.GetInt("WorkerCount");
        _workerSpeedLv = PlayerPrefs.GetInt("WorkerSpeed");
        _workerEarnGoldLv = PlayerPrefs.GetInt("WorkerEarnGold");
        _chestChargeLv = PlayerPrefs.GetInt("ChestCharge");
        // Stats live only in these fields, so each level change must be followed by recomputing
        // its stat, as every upgrade method does.
        _heroCount = SystemFormulaMgr._systemFormulaMgr.HeroCount(_heroCountLv);
        _heroStr = SystemFormulaMgr._systemFormulaMgr.HeroStr(_heroStrLv);
        _heroEarnGold = SystemFormulaMgr._systemFormulaMgr.HeroEarnGold(_heroEarnGoldLv);
        _tapGold = SystemFormulaMgr._systemFormulaMgr.TapGold(_tapGoldLv);
        _workerCount = SystemFormulaMgr._systemFormulaMgr.WorkerCount(_workerCountLv);
        _workerSpeed = SystemFormulaMgr._systemFormulaMgr.WorkerSpeed(_workerSpeedLv);
        _workerEarnGold = SystemFormulaMgr._systemFormulaMgr.WorkerEarnGold(_workerEarnGoldLv);
        _chestCharge = SystemFormulaMgr._systemFormulaMgr.ChestCharge(_chestChargeLv);

        _labelMyLevel = GameObject.Find("Label_MyLevel").GetComponent<UILabel>();
        // "###,###" prints nothing for zero, so a level of 0 would show just "Lv.".
        _labelMyLevel.text = "Lv." + _myLevel.ToString("###,###"); 
        _labelMyGold = GameObject.Find("Label_MyGold").GetComponent<UILabel>();
        // Needs _labelMyGold assigned on the line above before it can draw.
        MyGoldToTextLabel();

        _labelMyRuby = GameObject.Find("Label_MyRuby").GetComponent<UILabel>();
        _labelMyRuby.text = _myRuby.ToString("###,###");
        // "###,###" renders zero as an empty string, hence the explicit "0".
        if (_myRuby == 0)
        {
            _labelMyRuby.text = "0";
        }

        _labelHeroCountLv = GameObject.Find("Label_HeroCountLv").GetComponent<UILabel>();
        _labelHeroStrLv = GameObject.Find("Label_HeroStrLv").GetComponent<UILabel>();
        _labelHeroEarnGoldLv = GameObject.Find("Label_HeroEarnGoldLv").GetComponent<UILabel>();
        _labelTapGoldLv = GameObject.Find("Label_TapGoldLv").GetComponent<UILabel>();
        _labelWorkerCountLv = GameObject.Find("Label_WorkerCountLv").GetComponent<UILabel>();
        _labelWorkerSpeedLv = GameObject.Find("Label_WorkerSpeedLv").GetComponent<UILabel>();
        _labelWorkerEarnGoldLv = GameObject.Find("Label_WorkEarnGoldLv").GetComponent<UILabel>();
        _labelChestChargeLv = GameObject.Find("Label_ChestChargeLv").GetComponent<UILabel>();

        _labelHeroCountGold = GameObject.Find("Label_HeroCountGold").GetComponent<UILabel>();
        _labelHeroStrGold = GameObject.Find("Label_HeroStrGold").GetComponent<UILabel>();
        _labelHeroEarnGoldGold = GameObject.Find("Label_HeroEarnGoldGold").GetComponent<UILabel>();
        _labelTapGoldGold = GameObject.Find("Label_TapGoldGold").GetComponent<UILabel>();
        _labelWorkerCountGold = GameObject.Find("Label_WorkerCountGold").GetComponent<UILabel>();
        _labelWorkerSpeedGold = GameObject.Find("Label_WorkerSpeedGold").GetComponent<UILabel>();
        _labelWorkerEarnGoldGold = GameObject.Find("Label_WorkEarnGoldGold").GetComponent<UILabel>();
        _labelChestChargeGold = GameObject.Find("Label_ChestChargeGold").GetComponent<UILabel>();

        _levelupMessageGroup = GameObject.Find("LevelupMessageGroup");

        _labelLevelupMessage = GameObject.Find("Label_LevelupMessage").GetComponent<UILabel>();
        _feverMessageGroup = GameObject.Find("FeverMessageGroup");
        _labelFeverMessage = GameObject.Find("Label_FeverMessage").GetComponent<UILabel>();
        _skillMessageGroup = GameObject.Find("SkillMessageGroup");
        _labelSkillMessage = GameObject.Find("Label_SkillMessage").GetComponent<UILabel>();
        _labelDelayTimeGold = GameObject.Find("Label_DelayTimeGold").GetComponent<UILabel>();
        _goldLessMessageGroup = GameObject.Find("GoldLessMessageGroup");
        _labelAssetAddMessage = GameObject.Find("Label_AssetAddMessage").GetComponent<UILabel>();

        _labelInfoMessage = GameObject.Find("LabelInfoMessage").GetComponent<UILabel>();

        _labelDps = GameObject.Find("Label_DPS").GetComponent<UILabel>();
        _labelDpsB = GameObject.Find("Label_DPS_b").GetComponent<UILabel>();

        _tutorialTap = GameObject.Find("Tutorial_Tap");
        _labelHeroCountLv.text = "Level " + _heroCountLv.ToString();
        _labelHeroStrLv.text = "Level " + _heroStrLv.ToString();
        _labelHeroEarnGoldLv.text = "Level " + _heroEarnGoldLv.ToString();
        _labelTapGoldLv.text = "Level " + _tapGoldLv.ToString();
        _labelWorkerCountLv.text = "Level " + _workerCountLv.ToString();
        _labelWorkerSpeedLv.text = "Level " + _workerSpeedLv.ToString();
        _labelWorkerEarnGoldLv.text = "Level " + _workerEarnGoldLv.ToString();
        _labelChestChargeLv.text = "Level " + _chestChargeLv.ToString();
        // Fills every upgrade cost label from the levels loaded above.
        AllNeedGoldCount();

        // Levels of the two ruby buffs. They set both the ruby price of the next level and the
        // stop at level 10 in the buff purchase methods.
        _buffEarnGoldUpLv = PlayerPrefs.GetInt("PurchaseBuff_0");
        _buffLvupGoldDownLv = PlayerPrefs.GetInt("PurchaseBuff_1");

        // In-game labels are seeded from the stats derived above, so they must follow the formula
        // calls.
        _ingameLabel[0].text = _tapGold.ToString();
        _ingameLabel[1].text = _heroEarnGold.ToString();
        _ingameLabel[2].text = _workerEarnGold.ToString();

        _unitOverCount = 0;
        _isUnitOverCount = false;
        _dpsGold = 0;

        _soundDataAssetLink = GameObject.Find("SoundDataAssetLink").GetComponent<SoundDataAssetLink>();

        _audio = GetComponent<AudioSource>();

        _homeObj = GameObject.Find("Home_Tower");
        _textHomeLv = GameObject.Find("Text_HomeLv").GetComponent<TextMesh>();
        // The home tower text mirrors the level label, and MyLevelUp keeps the two in step
        // afterwards.
        _textHomeLv.text = _labelMyLevel.text;
        _labelHeroCount = GameObject.Find("Label_HeroCount").GetComponent<UILabel>();
        _labelWorkerCount = GameObject.Find("Label_WorkerCount").GetComponent<UILabel>();
        _fxObjLink = GameObject.Find("Fx_ObjectLink").GetComponent<ObjectLink>();
        _monsterObjLink = GameObject.Find("Monster_ObjLink").GetComponent<ObjectLink>();
        _heroObjLink = GameObject.Find("Hero_ObjLink").GetComponent<ObjectLink>();
        _heroGroup = GameObject.Find("HeroGroup");
        _heroMaterialLink = GameObject.Find("Hero_MaterialLink").GetComponent<MaterialLink>();
        // Read here so that Start's spawn loops and KindomNameCall see the saved values.
        _unitLimitCount = PlayerPrefs.GetInt("UnitLimitCount");
        _kingdomNumber = PlayerPrefs.GetInt("SelectKingdom");
    }

	// Use this for initialization
    void Start()
    {
        // Start runs after every Awake, so the cached labels and loaded values are ready. It keeps
        // the screen from sleeping, then starts the spawn loops, the per-second income loop and
        // the tutorial hint timeout.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        KindomNameCall();
        // The hero and worker spawn loops run at the same time and share _currentUnitCount and
        // _unitOverCount.
        StartCoroutine(SpawnHero());
        StartCoroutine(SpawnWorker());

        BgmCall();

        StartCoroutine(ShowTutorialTap());
        // Reschedules itself every second for as long as this object is active.
        StartCoroutine(SummitHeroCountGold());

        DpsCountTitleLabel();
    }

    /// <summary>
    /// Adds one tap's worth of gold. Both gold parts are saved together right after the change, so
    /// a reload sees a matching pair.
    /// </summary>
    void SubmitTap()
    {
        BigNumberAdd(_tapGold);
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();
        // SendMessage reaches any component on the label that has a TweenStart method.
        _labelMyGold.SendMessage("TweenStart");
    }

    /// <summary>
    /// Pays the per-hero arrival reward, pulses the home tower and the gold label, and floats the
    /// amount over the home.
    /// </summary>
    public void SubmitArriveHomeHero()
    {
        BigNumberAdd(_heroEarnGold);
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();
        _homeObj.SendMessage("TweenStart");
        _labelMyGold.SendMessage("TweenStart");
        FxSubmitHome(_heroEarnGold);
    }

    /// <summary>
    /// Worker counterpart of SubmitArriveHomeHero, paying _workerEarnGold.
    /// </summary>
    public void SubmitArriveHomeWorker()
    {
        BigNumberAdd(_workerEarnGold);
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();
        _homeObj.SendMessage("TweenStart");
        _labelMyGold.SendMessage("TweenStart");
        FxSubmitHome(_workerEarnGold);
    }

    /// <summary>
    /// Same flow as the arrival methods, but for an amount the caller chooses.
    /// </summary>
    public void SubmitEventHomeGold(long _value)
    {
        BigNumberAdd(_value);
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();       
        _homeObj.SendMessage("TweenStart");
        _labelMyGold.SendMessage("TweenStart");
        FxSubmitHome(_value);
    }

    /// <summary>
    /// Spawns the saved hero count after a 1 s pause and sends the units that don't fit under the
    /// limit to the overflow payout.
    /// </summary>
    IEnumerator SpawnHero()
    {
        LabelHeroWorkerCount();
        // The target is copied before the first wait, so an upgrade during the run does not
        // lengthen this loop.
        long _cloneUnitCount = _heroCount;
        yield return new WaitForSeconds(1.0f);
        for (int _i = 0; _i < _cloneUnitCount; ++_i)
        {
            // Below the limit, a hero spawns after a random 0.3–0.5 s delay. At or above it, the
            // unit is only counted as overflow, with no delay.
            if (_currentUnitCount < _unitLimitCount)
            {
                yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
                AddHero();
            }
            else
            {
                _unitOverCount++;
            }
            // Counted in both branches, so this value can exceed _unitLimitCount.
            _currentUnitCount++;
        }

        // The overflow payout loop is started here once any unit was skipped. The flag keeps a
        // second loop from starting alongside it.
        if(_unitOverCount > 0 && _isUnitOverCount == false)
        {
            _isUnitOverCount = true;
            StartCoroutine(SubmitGoldOverUnit());
        }
    }

    /// <summary>
    /// Mirrors SpawnHero for workers against the same shared counters. Starting the overflow payout
    /// is left to SpawnHero and WorkCountAdd.
    /// </summary>
    IEnumerator SpawnWorker()
    {
        LabelHeroWorkerCount();
        long _cloneUnitCount = _workerCount;
        yield return new WaitForSeconds(1.0f);
        for (int _i = 0; _i < _cloneUnitCount; ++_i)
        {
            if (_currentUnitCount < _unitLimitCount)
            {
                yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
                AddWorker();
            }
            else
            {
                _unitOverCount++;
            }
            _currentUnitCount++;
        }
    }

    /// <summary>
    /// Clones a random hero template under _heroGroup, activates it and pulses the home tower.
    /// </summary>
    void AddHero()
    {
        GameObject _hero = (GameObject)Instantiate(RandomHeroCall());
        _hero.transform.parent = _heroGroup.transform;
        _hero.SetActive(true);
        _homeObj.SendMessage("TweenStart");
    }

    /// <summary>
    /// Clones the worker template as a sibling under its own parent, so one template object is the
    /// source for every worker.
    /// </summary>
    void AddWorker()
    {
        GameObject _worker = (GameObject)Instantiate(_workerObj);
        _worker.transform.parent = _workerObj.transform.parent;
        _worker.SetActive(true);
        _homeObj.SendMessage("TweenStart");
    }

    /// <summary>
    /// The bracketed hex prefixes are NGUI color tags, one color for heroes and one for workers.
    /// </summary>
    void LabelHeroWorkerCount()
    {
        _labelHeroCount.text = "[00c6ff]" + _heroCount.ToString();
        _labelWorkerCount.text = "[ffa800]" + _workerCount.ToString();
    }

    /// <summary>
    /// Floats "+amount" over the home by cloning _homeCountText. Both tween endpoints get the same
    /// random X offset in [-0.8, 0.8], so each number moves along a path shifted sideways without
    /// changing direction.
    /// </summary>
    void FxSubmitHome(long _value)
    {
        GameObject _fxNumberCount = (GameObject)Instantiate(_homeCountText);
        _fxNumberCount.transform.parent = _homeCountText.transform.parent;
        _fxNumberCount.GetComponent<TextMesh>().text = "+" + _value.ToString();
        float _randomX = Random.Range(-0.8f, 0.8f);
        _fxNumberCount.GetComponent<TweenPosition>().from += new Vector3(_randomX, 0, 0);
        _fxNumberCount.GetComponent<TweenPosition>().to += new Vector3(_randomX, 0, 0);
        _fxNumberCount.SetActive(true);
    }

    /// <summary>
    /// Places a clone of effect template 0 at the building's world position, writes "+value" into
    /// the text held in the clone's first ObjectLink slot, and pulses the building.
    /// </summary>
    public void FxSubmitBuilding(GameObject _what, int _value)
    {
        GameObject _ObjFx = (GameObject)Instantiate(_fxObjLink._object[0]);
        _ObjFx.GetComponent<ObjectLink>()._object[0].GetComponent<TextMesh>().text = "+" + _value.ToString();
        _ObjFx.transform.position = _what.transform.position;
        _what.SendMessage("TweenStart");
        _ObjFx.SetActive(true);
    }
    /// <summary>
    /// Parents a clone of effect template 1 to the given object at its local origin, so it follows
    /// that object. The value is shown without a plus sign.
    /// </summary>
    public void FxSubmitHero(GameObject _what, int _value)
    {
        GameObject _ObjFx = (GameObject)Instantiate(_fxObjLink._object[1]);
        _ObjFx.GetComponent<ObjectLink>()._object[0].GetComponent<TextMesh>().text = _value.ToString();
        _ObjFx.transform.parent = _what.transform;
        _ObjFx.transform.localPosition = Vector3.zero;
        _ObjFx.SetActive(true);
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so every index can be drawn. The array must
    /// not be empty.
    /// </summary>
    public GameObject RandomMonsterCall()
    {
        GameObject _monsterSelect;
        int _monsterLength = _monsterObjLink._object.Length;
        _monsterSelect = _monsterObjLink._object[Random.Range(0, _monsterLength)];
        return _monsterSelect;
    }

    /// <summary>
    /// Same draw over the hero templates, used by AddHero.
    /// </summary>
    public GameObject RandomHeroCall()
    {
        GameObject _heroSelect;
        int _heroLength = _heroObjLink._object.Length;
        _heroSelect = _heroObjLink._object[Random.Range(0, _heroLength)];
        return _heroSelect;
    }

    /// <summary>
    /// Picks one of six cases with equal odds. Cases 0 and 4 give the strip at z 15–20, cases 3 and
    /// 5 the strip at z −20 to −15, case 1 the strip at x −20 to −15, and case 2 the strip at x
    /// 15–20. Each Z strip therefore gets two sixths of the spawns and each X strip one sixth. Y is
    /// always 0.
    /// </summary>
    public Vector3 MonsterAppearPosition()
    {
        Vector3 _startPos = new Vector3();
        float _positionX = 0;
        float _positionZ = 0;
        int _selectNnumber = Random.Range(0, 6);

        if (_selectNnumber == 0 || _selectNnumber == 4)
        {
            _positionX = Random.Range(-20.0f, 20.0f);
            _positionZ = Random.Range(20.0f, 15.0f);
        }
        if (_selectNnumber == 1)
        {
            _positionX = Random.Range(-20.0f, -15.0f);
            _positionZ = Random.Range(-20.0f, 20.0f);
        }
        if (_selectNnumber == 2)
        {
            _positionX = Random.Range(15.0f, 20.0f);
            _positionZ = Random.Range(-20.0f, 20.0f);
        }
        if (_selectNnumber == 3 || _selectNnumber == 5)
        {
            _positionX = Random.Range(-20.0f, 20.0f);
            _positionZ = Random.Range(-20.0f, -15.0f);
        }
        _startPos = new Vector3(_positionX, 0, _positionZ);
        return _startPos;
    }

    /// <summary>
    /// One material per kingdom, indexed by the saved _kingdomNumber, so the array needs an entry
    /// for every selectable kingdom.
    /// </summary>
    public Material HeroMaterial()
    {
        return _heroMaterialLink._material[_kingdomNumber];
    }


    /// <summary>
    /// Every 2 s pays _unitOverCount * _heroEarnGold; overflowed workers are paid at the hero rate
    /// too. For example, 3 overflow units at 40 gold add 120. It then starts a fresh copy of
    /// itself, which reads the latest counts, so the loop runs until the object is deactivated or
    /// destroyed.
    /// </summary>
    IEnumerator SubmitGoldOverUnit()
    {
        float _delayTime = 2.0f;
        if (_delayTime < 1.0f)
        {
            _delayTime = 1.0f;
        }
        yield return new WaitForSeconds(_delayTime);
        long _overUnitDigGold = _unitOverCount * _heroEarnGold;

       
        BigNumberAdd(_overUnitDigGold);
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();

        StartCoroutine(SubmitGoldOverUnit());
    }

    /// <summary>
    /// Each second adds (heroCount + workerCount) * tapGold / 2 using integer division, with a
    /// minimum of 1. For example, 4 heroes and 2 workers at tap gold 5 give 6 * 5 / 2 = 15, 3 units
    /// at tap gold 1 give 1, and no units give 0, which is raised to 1.
    /// </summary>
    IEnumerator SummitHeroCountGold()
    {
        yield return new WaitForSeconds(1.0f);
        long _oneSecHeroCountGold = ((_heroCount + _workerCount) * _tapGold / 2);
        if(_oneSecHeroCountGold < 1)
        {
            _oneSecHeroCountGold = 1;
        }

        BigNumberAdd(_oneSecHeroCountGold);

        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();

        StartCoroutine(SummitHeroCountGold());
    }

    /// <summary>
    /// Makes no balance check. Callers here run CanGoldSpend first, and BigNumberSubtract's borrow
    /// relies on that.
    /// </summary>
    public void SpendGold(long _value)
    {
        BigNumberSubtract(_value);
        MyGoldToTextLabel();
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
    }

    /// <summary>
    /// Has no floor; the ruby purchases below compare the cost with _myRuby before calling.
    /// </summary>
    public void SpendRuby(long _value)
    {
        _myRuby -= _value;
        PlayerPrefs.SetString("MyRuby", _myRuby.ToString());
        _labelMyRuby.text = _myRuby.ToString("###,###");
        if (_myRuby == 0)
        {
            _labelMyRuby.text = "0";
        }
    }

    /// <summary>
    /// Adds to the kingdom level, saves it, and updates both the UI label and the home tower text.
    /// </summary>
    public void MyLevelUp(int _value)
    {
        _myLevel += _value;
        PlayerPrefs.SetString("MyLevel", _myLevel.ToString());
        _labelMyLevel.text = "Lv." + _myLevel.ToString("###,###"); 
        _textHomeLv.text = _labelMyLevel.text;
        // Achievements are checked only while the level is below 100000.
        if(_myLevel < 100000)
        {
            AchieveMgr._achieveMgr.CheckAchieveData(AchieveType.KingdomLv, (int)_myLevel);
        }

        // While _rateIt stays false, every level-up past 109 sends OpenRatePopup. An object named
        // RatePopupMgr must exist at that point, or Find returns null.
        if(_rateIt == false && _myLevel > 109)
        {
            GameObject _rateGroup = GameObject.Find("RatePopupMgr");
            _rateGroup.SendMessage("OpenRatePopup");
        }
    }

    /// <summary>
    /// Adds gold with no tween or floating text; the gold purchases below use it.
    /// </summary>
    public void SubmitEventGold(long _value)
    {
        BigNumberAdd(_value);
        PlayerPrefs.SetString("MyGold", _myGold.ToString());
        PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
        MyGoldToTextLabel();
    }
    
    
    /// <summary>
    /// Adds rubies, clamps them at _limitGold, saves them and redraws the label.
    /// </summary>
    public void SubmitEventRuby(int _value)
    {
        _myRuby += _value;
        if(_myRuby > _limitGold)
        {
            _myRuby = _limitGold;
        }
        PlayerPrefs.SetString("MyRuby", _myRuby.ToString());
        _labelMyRuby.text = _myRuby.ToString("###,###");
        if (_myRuby == 0)
        {
            _labelMyRuby.text = "0";
        }
    }

    /// <summary>
    /// Pays gold for an elapsed delay of at least 3 s: delay * (heroEarn + workerEarn) * (heroCount
    /// + workerCount) * 0.5. For example, 10 s with earn values 20 + 10 and 4 units gives 10 * 30 *
    /// 4 * 0.5 = 600. The product is evaluated as a float before the cast to long. Delays under 3 s
    /// pay nothing.
    /// </summary>
    public void SubmitDelayTimeGold(float _delayTime)
    {
        if (_delayTime >= 3.0f)
        {
            long _goldPrepareSum = _heroEarnGold + _workerEarnGold;
            long _goldUnitSum = _heroCount + _workerCount;
            long _goldSum = (long)(_delayTime * _goldPrepareSum * _goldUnitSum * 0.5f);

            BigNumberAdd(_goldSum);
            PlayerPrefs.SetString("MyGold", _myGold.ToString());
            PlayerPrefs.SetString("MyGoldB", _myGoldB.ToString());
            MyGoldToTextLabel();
            StartCoroutine(ShowDelayTimeGoldMessage(_goldSum.ToString("###,###")));
            Debug.Log("delay" + _goldSum.ToString());
        }
    }

    /// <summary>
    /// Buys one hero-count level. The cost is read at the current level before the increment, so
    /// the cost label refreshed afterwards shows the next level's price. At _stateMaxLevel the call
    /// does nothing, not even the gold-less message.
    /// </summary>
    void HeroCountAdd()
    {
        if (_heroCountLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroCountLv);
            if (CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _heroCountLv++;
                PlayerPrefs.SetInt("HeroCount", _heroCountLv);
                _heroCount = SystemFormulaMgr._systemFormulaMgr.HeroCount(_heroCountLv);

                // Exactly one hero is added per purchase, however much HeroCount rose. When the
                // screen is full, the unit is counted as overflow instead, and the first overflow
                // starts the payout loop.
                if (_currentUnitCount < _unitLimitCount)
                {
                    AddHero();
                    _currentUnitCount++;
                }
                else if(_currentUnitCount >= _unitLimitCount)
                {
                    _unitOverCount++;
                    if (_isUnitOverCount == false)
                    {
                        _isUnitOverCount = true;
                        StartCoroutine(SubmitGoldOverUnit());
                    }
                }

                _labelHeroCountLv.text = "Level " + _heroCountLv.ToString();
                _labelHeroCountGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroCountLv).ToString("###,###");
                // The localized stat name is used both as the message title and as the stat label.
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_0"];
                StartCoroutine(ShowLevelupMessage(_kind, _heroCountLv.ToString(), _kind, _heroCount.ToString()));
                LevelupFxEvent(0);
                // Every stat upgrade also raises the kingdom level by one.
                MyLevelUp(1);
                SoundPlayLevelup();
                LabelHeroWorkerCount();
                // DPS is refreshed only by upgrades that change a count or an earn value, since
                // those are the only stats DpsCount reads.
                DpsCount();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }
    /// <summary>
    /// Same purchase flow for hero strength. DPS is not refreshed because it does not use strength.
    /// </summary>
    void HeroStrUp()
    {
        if (_heroStrLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroStrLv);
            if (CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _heroStrLv++;
                PlayerPrefs.SetInt("HeroStr", _heroStrLv);
                _heroStr = SystemFormulaMgr._systemFormulaMgr.HeroStr(_heroStrLv);
                _labelHeroStrLv.text = "Level " + _heroStrLv.ToString();
                _labelHeroStrGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroStrLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_1"];
                StartCoroutine(ShowLevelupMessage(_kind, _heroStrLv.ToString(), _kind, _heroStr.ToString()));
                LevelupFxEvent(1);
                MyLevelUp(1);
                SoundPlayLevelup();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }

    /// <summary>
    /// Same purchase flow for hero earn gold. It also updates in-game label slot 1 and DPS.
    /// </summary>
    void HeroEarnGoldUp()
    {
        if (_heroEarnGoldLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroEarnGoldLv);
            if (CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _heroEarnGoldLv++;
                PlayerPrefs.SetInt("HeroEarnGold", _heroEarnGoldLv);
                _heroEarnGold = SystemFormulaMgr._systemFormulaMgr.HeroEarnGold(_heroEarnGoldLv);
                _labelHeroEarnGoldLv.text = "Level " + _heroEarnGoldLv.ToString();
                _labelHeroEarnGoldGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroEarnGoldLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_2"];
                StartCoroutine(ShowLevelupMessage(_kind, _heroEarnGoldLv.ToString(), _kind, _heroEarnGold.ToString()));
                LevelupFxEvent(2);
                _ingameLabel[1].text = _heroEarnGold.ToString();
                MyLevelUp(1);
                SoundPlayLevelup();
                DpsCount();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }
    /// <summary>
    /// Same purchase flow for tap gold. The new value also scales SummitHeroCountGold's per-second
    /// income.
    /// </summary>
    void TapGoldUp()
    {
        if (_tapGoldLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_tapGoldLv);
            if (CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _tapGoldLv++;
                PlayerPrefs.SetInt("TapGold", _tapGoldLv);
                _tapGold = SystemFormulaMgr._systemFormulaMgr.TapGold(_tapGoldLv);
                _ingameLabel[0].text = _tapGold.ToString();
                _labelTapGoldLv.text = "Level " + _tapGoldLv.ToString();
                _labelTapGoldGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_tapGoldLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_3"];
                StartCoroutine(ShowLevelupMessage(_kind, _tapGoldLv.ToString(), _kind, _tapGold.ToString()));
                LevelupFxEvent(3);
                MyLevelUp(1);
                SoundPlayLevelup();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }
    /// <summary>
    /// Worker counterpart of HeroCountAdd, sharing the same unit limit and overflow counter.
    /// </summary>
    void WorkCountAdd()
    {
        if (_workerCountLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerCountLv);
            if (CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _workerCountLv++;
                PlayerPrefs.SetInt("WorkerCount", _workerCountLv);
                _workerCount = SystemFormulaMgr._systemFormulaMgr.WorkerCount(_workerCountLv);

                if (_currentUnitCount < _unitLimitCount)
                {
                    AddWorker();
                    _currentUnitCount++;
                }
                else if(_currentUnitCount >= _unitLimitCount)
                {
                    _unitOverCount++;
                    if (_isUnitOverCount == false)
                    {
                        _isUnitOverCount = true;
                        StartCoroutine(SubmitGoldOverUnit());
                    }
                }

                _labelWorkerCountLv.text = "Level " + _workerCountLv.ToString();
                _labelWorkerCountGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerCountLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_4"];
                StartCoroutine(ShowLevelupMessage(_kind, _workerCountLv.ToString(), _kind, _workerCount.ToString()));
                LevelupFxEvent(4);
                MyLevelUp(1);
                SoundPlayLevelup();
                LabelHeroWorkerCount();
                DpsCount();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }
    /// <summary>
    /// Same purchase flow for worker speed, with no DPS or in-game label change.
    /// </summary>
    void WorkerSpeedUp()
    {
        if (_workerSpeedLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerSpeedLv);
            if (_systemMgr.CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _workerSpeedLv++;
                PlayerPrefs.SetInt("WorkerSpeed", _workerSpeedLv);
                _workerSpeed = SystemFormulaMgr._systemFormulaMgr.WorkerSpeed(_workerSpeedLv);
                _labelWorkerSpeedLv.text = "Level " + _workerSpeedLv.ToString();
                _labelWorkerSpeedGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerSpeedLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_5"];
                StartCoroutine(ShowLevelupMessage(_kind, _workerSpeedLv.ToString(), _kind, _workerSpeed.ToString()));
                LevelupFxEvent(5);
                MyLevelUp(1);
                SoundPlayLevelup();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }
    /// <summary>
    /// Same purchase flow for worker earn gold. It updates in-game label slot 2 and DPS.
    /// </summary>
    void WorkerEarnGoldUp()
    {
        if (_workerEarnGoldLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerEarnGoldLv);
            if (CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _workerEarnGoldLv++;
                PlayerPrefs.SetInt("WorkerEarnGold", _workerEarnGoldLv);
                _workerEarnGold = SystemFormulaMgr._systemFormulaMgr.WorkerEarnGold(_workerEarnGoldLv);
                _labelWorkerEarnGoldLv.text = "Level " + _workerEarnGoldLv.ToString();
                _labelWorkerEarnGoldGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerEarnGoldLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_6"];
                StartCoroutine(ShowLevelupMessage(_kind, _workerEarnGoldLv.ToString(), _kind, _workerEarnGold.ToString()));
                LevelupFxEvent(6);
                _ingameLabel[2].text = _workerEarnGold.ToString();
                MyLevelUp(1);
                SoundPlayLevelup();
                DpsCount();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }
    /// <summary>
    /// Same purchase flow for chest charge, using effect button 7.
    /// </summary>
    void ChestChargeUp()
    {
        if (_chestChargeLv < _stateMaxLevel)
        {
            long _needGold = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_chestChargeLv);
            if (_systemMgr.CanGoldSpend(_needGold) == true)
            {
                SpendGold(_needGold);
                _chestChargeLv++;
                PlayerPrefs.SetInt("ChestCharge", _chestChargeLv);
                _chestCharge = SystemFormulaMgr._systemFormulaMgr.ChestCharge(_chestChargeLv);
                _labelChestChargeLv.text = "Level " + _chestChargeLv.ToString();
                _labelChestChargeGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_chestChargeLv).ToString("###,###");
                string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_7"];
                StartCoroutine(ShowLevelupMessage(_kind, _chestChargeLv.ToString(), _kind, _chestCharge.ToString()));
                LevelupFxEvent(7);
                MyLevelUp(1);
                SoundPlayLevelup();
            }
            else
            {
                StartCoroutine(ShowGoldLessMessage());
            }
        }
    }

    /// <summary>
    /// Spends rubies on the earn-gold buff, up to level 10. After saving, it recomputes the three
    /// earn stats from their unchanged levels, refreshes their in-game labels, updates buffs,
    /// closes the shop by sending OnClick to Bn_ShopClose, and raises the kingdom level. At level
    /// 10 neither branch runs, so the click is ignored.
    /// </summary>
    void BuffUpEarnGoldUp()
    {
        int _needRuby = SystemFormulaMgr._systemFormulaMgr.PurchaseBuffNeedRuby(_buffEarnGoldUpLv);
        if (_needRuby <= _myRuby && _buffEarnGoldUpLv < 10)
        {
            SpendRuby(_needRuby);
            _buffEarnGoldUpLv++;
            PlayerPrefs.SetInt("PurchaseBuff_0", _buffEarnGoldUpLv);
            _heroEarnGold = SystemFormulaMgr._systemFormulaMgr.HeroEarnGold(_heroEarnGoldLv);
            _ingameLabel[1].text = _heroEarnGold.ToString();
            _workerEarnGold = SystemFormulaMgr._systemFormulaMgr.WorkerEarnGold(_workerEarnGoldLv);
            _ingameLabel[2].text = _workerEarnGold.ToString();
            _tapGold = SystemFormulaMgr._systemFormulaMgr.TapGold(_tapGoldLv);
            _ingameLabel[0].text = _tapGold.ToString();
            BuffMgr._buffMgr.AllBuffUpdate();
            GameObject _button = GameObject.Find("Bn_ShopClose");
            _button.SendMessage("OnClick");
            MyLevelUp(1);

            // Shown as 10% per level, e.g. level 3 gives "30%".
            string _upPercent = (_buffEarnGoldUpLv * 10).ToString();
            string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_39"];
            string _earnGold = LanguageDataLoad._languageDataLoad._languageDb["TRANS_43"];
            StartCoroutine(ShowLevelupMessage(_kind + " " + _earnGold, _buffEarnGoldUpLv.ToString(), _kind, _upPercent + "%"));
        }
        else if (_buffEarnGoldUpLv < 10)
        {
            StartCoroutine(ShowGoldLessMessage());
        }
    }
    /// <summary>
    /// Spends rubies on the level-up cost buff, up to level 10. After the buff update, it redraws
    /// every cost label through AllNeedGoldCount. At level 10 the click is ignored.
    /// </summary>
    void BuffUpLvupGoldDown()
    {
        int _needRuby = SystemFormulaMgr._systemFormulaMgr.PurchaseBuffNeedRuby(_buffLvupGoldDownLv);
        if (_needRuby <= _myRuby && _buffLvupGoldDownLv < 10)
        {
            SpendRuby(_needRuby);
            _buffLvupGoldDownLv++;
            PlayerPrefs.SetInt("PurchaseBuff_1", _buffLvupGoldDownLv);
            BuffMgr._buffMgr.AllBuffUpdate();
            AllNeedGoldCount();
            GameObject _button = GameObject.Find("Bn_ShopClose");
            _button.SendMessage("OnClick");
            MyLevelUp(1);

            // This buff's percent is the level itself, e.g. level 3 gives "3%".
            string _upPercent = _buffLvupGoldDownLv.ToString();
            string _kind = LanguageDataLoad._languageDataLoad._languageDb["TRANS_41"];
            StartCoroutine(ShowLevelupMessage(_kind, _buffLvupGoldDownLv.ToString(), _kind, _upPercent + "%"));
        }
        else if (_buffLvupGoldDownLv < 10)
        {
            StartCoroutine(ShowGoldLessMessage());
        }
    }

    /// <summary>
    /// Trades 5 rubies for 500,000 gold, then closes the shop and shows the amount.
    /// </summary>
    void BuyGoldA()
    {
        long _needRuby = 5;
        long _sumGold = 500000;

        if (_needRuby <= _myRuby)
        {
            SpendRuby(_needRuby);
            SubmitEventGold(_sumGold);
            GameObject _button = GameObject.Find("Bn_ShopClose");
            _button.SendMessage("OnClick");
            string _what = LanguageDataLoad._languageDataLoad._languageDb["TRANS_55"];

            StartCoroutine(ShowAssetAddMessage(_what, _sumGold));
        }
        else
        {
            StartCoroutine(ShowGoldLessMessage());
        }
    }
    /// <summary>
    /// Trades 20 rubies for 10,000,000 gold, in the same flow as BuyGoldA.
    /// </summary>
    void BuyGoldB()
    {
        long _needRuby = 20;
        long _sumGold = 10000000;
        if (_needRuby <= _myRuby)
        {
            SpendRuby(_needRuby);
            SubmitEventGold(_sumGold);
            GameObject _button = GameObject.Find("Bn_ShopClose");
            _button.SendMessage("OnClick");
            string _what = LanguageDataLoad._languageDataLoad._languageDb["TRANS_55"];

            StartCoroutine(ShowAssetAddMessage(_what, _sumGold));
        }
        else
        {
            StartCoroutine(ShowGoldLessMessage());
        }
    }
    /// <summary>
    /// Grants 100 rubies with no cost check here, closes the shop and shows the amount.
    /// </summary>
    public void BuyRubyA()
    {
        int _sumRuby = 100;
        SubmitEventRuby(_sumRuby);
        GameObject _button = GameObject.Find("Bn_ShopClose");
        _button.SendMessage("OnClick");
        string _what = LanguageDataLoad._languageDataLoad._languageDb["TRANS_56"];
        StartCoroutine(ShowAssetAddMessage(_what, _sumRuby));

    }
    /// <summary>
    /// Grants 1500 rubies in the same flow.
    /// </summary>
    public void BuyRubyB()
    {
        int _sumRuby = 1500;
        SubmitEventRuby(_sumRuby);
        GameObject _button = GameObject.Find("Bn_ShopClose");
        _button.SendMessage("OnClick");
        string _what = LanguageDataLoad._languageDataLoad._languageDb["TRANS_56"];
        StartCoroutine(ShowAssetAddMessage(_what, _sumRuby));
    }
    /// <summary>
    /// Grants a single ruby in the same flow.
    /// </summary>
    public void BuyFreeRuby()
    {
        int _sumRuby = 1;
        SubmitEventRuby(_sumRuby);
        GameObject _button = GameObject.Find("Bn_ShopClose");
        _button.SendMessage("OnClick");
        string _what = LanguageDataLoad._languageDataLoad._languageDb["TRANS_56"];
        StartCoroutine(ShowAssetAddMessage(_what, _sumRuby));
    }

    /// <summary>
    /// Grants the given number of rubies in the same flow.
    /// </summary>
    public void BuyRubyEventCoupon(int _vlaue)
    {
        int _sumRuby = _vlaue;
        SubmitEventRuby(_sumRuby);
        GameObject _button = GameObject.Find("Bn_ShopClose");
        _button.SendMessage("OnClick");
        string _what = LanguageDataLoad._languageDataLoad._languageDb["TRANS_56"];
        StartCoroutine(ShowAssetAddMessage(_what, _sumRuby));
    }
    /// <summary>
    /// Builds a two-line message, "kind &lt;level-up text&gt; Lv.n" over "info : value", moves the
    /// group to y 245 and tweens it. After 2 s it parks the group at y 900, off screen.
    /// </summary>
    IEnumerator ShowLevelupMessage(string _kind, string _lv, string _kindInfo, string _value)
    {
        string _levelupText = LanguageDataLoad._languageDataLoad._languageDb["TRANS_62"];
        string _messageFinal = _kind + " " + _levelupText + " Lv." + _lv + "\n" +  _kindInfo + " : " + _value;
        _labelLevelupMessage.text = _messageFinal;
        _levelupMessageGroup.transform.localPosition = new Vector3(0, 245, 0);
        _levelupMessageGroup.SendMessage("TweenStart");
        yield return new WaitForSeconds(2);
        _levelupMessageGroup.transform.localPosition = new Vector3(0, 900, 0);
    }
    /// <summary>
    /// Shows "&lt;value&gt; &lt;localized text&gt;" at y 435 for 2 s, then parks the group at y
    /// 1100.
    /// </summary>
    IEnumerator ShowFeverMessage(string _value)
    {
        string _earnGold = LanguageDataLoad._languageDataLoad._languageDb["TRANS_58"];
        _labelFeverMessage.text = _value + " " + _earnGold;
        _feverMessageGroup.transform.localPosition = new Vector3(0, 435, 0);
        yield return new WaitForSeconds(2);
        _feverMessageGroup.transform.localPosition = new Vector3(0, 1100, 0);
    }
    /// <summary>
    /// Shows a fixed two-line text with the reward value at y 65 for 2 s, then parks the group at y
    /// 1500.
    /// </summary>
    IEnumerator ShowSkillMessage(string _value)
    {
        _labelSkillMessage.text = "모든 용사들을 전멸시켰습니다.!\n";
        _labelSkillMessage.text += "보상으로 " + _value + " 금화를 획득하였습니다.";
        _skillMessageGroup.transform.localPosition = new Vector3(0, 65, 0);
        yield return new WaitForSeconds(2);
        _skillMessageGroup.transform.localPosition = new Vector3(0, 1500, 0);
    }
    /// <summary>
    /// Shows the amount paid by SubmitDelayTimeGold at y 230 for 2 s, then parks it at y 1700.
    /// </summary>
    IEnumerator ShowDelayTimeGoldMessage(string _value)
    {
        _labelDelayTimeGold.text = _value;
        _labelDelayTimeGold.transform.localPosition = new Vector3(0, 230, 0);
        yield return new WaitForSeconds(2);
        _labelDelayTimeGold.transform.localPosition = new Vector3(0, 1700, 0);
    }
    /// <summary>
    /// Shows the not-enough-currency group at y 10 for 2 s, then parks it at y 1300.
    /// </summary>
    IEnumerator ShowGoldLessMessage()
    {
        _goldLessMessageGroup.transform.localPosition = new Vector3(0, 10, 0);
        yield return new WaitForSeconds(2);
        _goldLessMessageGroup.transform.localPosition = new Vector3(0, 1300, 0);
    }
    /// <summary>
    /// Drives the label with its SpringPosition: it aims at y 230 on screen and, after 2 s, at x
    /// −1500. Re-enabling the component each time restarts the spring toward the new target.
    /// </summary>
    IEnumerator ShowAssetAddMessage(string _what, long _value)
    {
        _labelAssetAddMessage.text = _value.ToString("###,###") + " " + _what;
        SpringPosition _springObj = _labelAssetAddMessage.GetComponent<SpringPosition>();
        _springObj.target = new Vector3(0, 230, 0);
        _springObj.enabled = true;
        yield return new WaitForSeconds(2);
        _springObj.target = new Vector3(-1500, 230, 0);
        _springObj.enabled = true;
    }

    /// <summary>
    /// Same spring slide as ShowAssetAddMessage, with free text and a y of 290.
    /// </summary>
    IEnumerator ShowItemAddMessage(string _what)
    {
        _labelAssetAddMessage.text = _what;

        SpringPosition _springObj = _labelAssetAddMessage.GetComponent<SpringPosition>();
        _springObj.target = new Vector3(0, 290, 0);
        _springObj.enabled = true;

        yield return new WaitForSeconds(2);

        _springObj.target = new Vector3(-1500, 290, 0);
        _springObj.enabled = true;
    }

    /// <summary>
    /// Shows the text at y 90 for 2 s, then parks the label at y 2100.
    /// </summary>
    IEnumerator ShowInfoMessage(string _message)
    {
        _labelInfoMessage.text = _message;
        _labelInfoMessage.transform.localPosition = new Vector3(0, 90, 0);
        yield return new WaitForSeconds(2);
        _labelInfoMessage.transform.localPosition = new Vector3(0, 2100, 0);
    }

    /// <summary>
    /// Shows the localized TRANS_163 text through ShowInfoMessage.
    /// </summary>
    void UpdateCheckMessage()
    {
        string _message = LanguageDataLoad._languageDataLoad._languageDb["TRANS_163"];
        StartCoroutine(ShowInfoMessage(_message));
    }

    /// <summary>
    /// Places a level-up effect under ButtonGroup_Down at the local position of upgrade button
    /// _what (0–7). The scale is reset to 1 after reparenting so the effect matches the button
    /// group.
    /// </summary>
    void LevelupFxEvent(int _what)
    {
        GameObject _fx = (GameObject)Instantiate(_eventFx[0]);
        _fx.transform.parent = GameObject.Find("ButtonGroup_Down").transform;
        _fx.transform.localScale = new Vector3(1,1,1);
        _fx.transform.localPosition = _levelupBn[_what].transform.localPosition;
        _fx.SetActive(true);
    }

    /// <summary>
    /// Hides the tap tutorial 3 s after Start, moving it off screen as well as deactivating it.
    /// </summary>
    IEnumerator ShowTutorialTap()
    {
        yield return new WaitForSeconds(3.0f);
        _tutorialTap.transform.localPosition = new Vector3(0, 1900, 0);
        _tutorialTap.SetActive(false);
    }

    /// <summary>
    /// Redraws all eight cost labels from the current levels. Any level whose cost comes out as 0
    /// would render empty under "###,###".
    /// </summary>
    void AllNeedGoldCount()
    {
        _labelHeroCountGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroCountLv).ToString("###,###");
        _labelHeroStrGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroStrLv).ToString("###,###");
        _labelHeroEarnGoldGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_heroEarnGoldLv).ToString("###,###");
        _labelTapGoldGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_tapGoldLv).ToString("###,###");
        _labelWorkerCountGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerCountLv).ToString("###,###");
        _labelWorkerSpeedGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerSpeedLv).ToString("###,###");
        _labelWorkerEarnGoldGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_workerEarnGoldLv).ToString("###,###");
        _labelChestChargeGold.text = SystemFormulaMgr._systemFormulaMgr.LevelupGoldCount(_chestChargeLv).ToString("###,###");
    }

    /// <summary>
    /// Sums each earn value times its unit count, plus the building share. For example, 3 heroes at
    /// 10, 4 workers at 5 and a building share of 50 give 30 + 20 + 50 = 100.
    /// </summary>
    public void DpsCount()
    {
        _dpsGold = _heroEarnGold * _heroCount + _workerEarnGold * _workerCount + _dpsGoldBuilding;
        _labelDps.text = "[ffea00]" + _dpsGold.ToString("###,###");
    }

    /// <summary>
    /// Rebuilds the building share from objects Building0 to Building6, summing _buildingGetGold
    /// for those with a level above 0. It does not touch the label, so DpsCount must run afterwards
    /// for the change to show.
    /// </summary>
    public void DpsCountBuilding()
    {
        _dpsGoldBuilding = 0;
        for (int _i = 0; _i < 7; ++_i)
        {
            BuildingState _bs = GameObject.Find("Building" + _i.ToString()).GetComponent<BuildingState>();
            if (_bs._buildingLv > 0)
            {
                _dpsGoldBuilding += _bs._buildingGetGold;
            }
        }
    }

    /// <summary>
    /// Writes the localized title pair in a grey color tag and enables the DPS label's UIAnchor.
    /// </summary>
    public void DpsCountTitleLabel()
    {
        string _initial = LanguageDataLoad._languageDataLoad._languageDb["TRANS_60"];
        string _last = LanguageDataLoad._languageDataLoad._languageDb["TRANS_61"];
        _labelDpsB.text = "[dfdfdf](" + _initial + " / " + _last + ")";
        _labelDps.GetComponent<UIAnchor>().enabled = true;
    }

    /// <summary>
    /// Kingdom 2, for example, gets sprite "icon_kingdom_m2" and name key "TRANS_17", because name
    /// keys start at 15.
    /// </summary>
    void KindomNameCall()
    {
        GameObject _kingdomIco = GameObject.Find("icon_MainKingdomFlag");
        _kingdomIco.GetComponent<UISprite>().spriteName = "icon_kingdom_m" + _kingdomNumber.ToString();
        int _stringNumber = 15 + _kingdomNumber;
        string _kingdomName = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + _stringNumber.ToString()];
        GameObject _kingdomNameTitle = GameObject.Find("Label_DungeonName");
        _kingdomNameTitle.GetComponent<UILabel>().text = _kingdomName;

    }

    /// <summary>
    /// Creates a looping BGM object that plays clip 1 at volume 0.3. Toggling it off and on after
    /// the clip is set lets the new source start with that clip.
    /// </summary>
    void BgmCall()
    {
        GameObject _bgObj = new GameObject("BGM");
        _bgObj.AddComponent<AudioSource>();
        _bgObj.GetComponent<AudioSource>().loop = true;
        _bgObj.GetComponent<AudioSource>().clip = _soundDataAssetLink._soundDataAsset[1];
        _bgObj.GetComponent<AudioSource>().volume = 0.3f;
        _bgObj.SetActive(false);
        _bgObj.SetActive(true);
    }

    /// <summary>
    /// Clones the scene's Sound_Levelup object and enables SoundCall on the clone, leaving the
    /// template untouched.
    /// </summary>
    void SoundPlayLevelup()
    {
        GameObject _objMake = GameObject.Find("Sound_Levelup");
        GameObject _objSound = (GameObject)Instantiate(_objMake);
        _objSound.GetComponent<SoundCall>().enabled = true;
    }

    /// <summary>
    /// Reuses this object's single AudioSource, so a new effect cuts off the one already playing.
    /// </summary>
    void EffectSoundPlay(int _soundNum)
    {
        _audio.clip = _soundDataAssetLink._soundDataAsset[_soundNum];
        _audio.Play();
    }

    /// <summary>
    /// Plays clip 1, the same index that BgmCall loops.
    /// </summary>
    void EffectSoundPlayButton()
    {
        _audio.clip = _soundDataAssetLink._soundDataAsset[1];
        _audio.Play();
    }

	/// <summary>
	/// Same clone-and-enable pattern using Sound_Clear.
	/// </summary>
	void SoundPlayClear()
    {
        GameObject _objMake = GameObject.Find("Sound_Clear");
        GameObject _objSound = (GameObject)Instantiate(_objMake);
        _objSound.GetComponent<SoundCall>().enabled = true;
    }
    /// <summary>
    /// Same clone-and-enable pattern using Sound_Attack.
    /// </summary>
    void SoundPlayAttack()
    {
        GameObject _objMake = GameObject.Find("Sound_Attack");
        GameObject _objSound = (GameObject)Instantiate(_objMake);
        _objSound.GetComponent<SoundCall>().enabled = true;
    }


    void GameQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Reports whether the two-part balance covers _value without changing anything.
    /// </summary>
    public bool CanGoldSpend(long _value)
    {
        bool _check = false;
        if (_value <= _cutNumber)
        {
            // A nonzero high part is worth at least 10^15 on its own, so it covers any cost up to
            // 10^15.
            if (_myGoldB > 0 || _myGold >= _value)
            {
                _check = true;
            }
            else
            {
                _check = false;
            }
        }
        else
        {
            // For costs above 10^15, the cost's high part is compared with _myGoldB first; only a
            // tie needs the low parts.
            long _cutPosition = _value / _cutNumber;
            if (_cutPosition < _myGoldB)
            {
                _check = true;
            }
            else if (_cutPosition == _myGoldB)
            {
                // Because _value lies between cutPosition * 10^15 and the next multiple, this
                // modulo is just the cost's low part. For example, a cost of 2.5e15 with B = 2
                // needs _myGold ≥ 5e14.
                long _cutPostion2 = _value % (_cutPosition * _cutNumber);
                if (_cutPostion2 <= _myGold)
                {
                    _check = true;
                }
                else
                {
                    _check = false;
                }
            }
            else
            {
                _check = false;
            }
        }
        return _check;
    }

    /// <summary>
    /// Adds to the two-part balance, keeping _myGold below 10^15 by carrying into _myGoldB.
    /// </summary>
    void BigNumberAdd(long _value)
    {
        long _goldCheck = _myGold + _value;
        if (_goldCheck > _cutNumber)
        {
            // For additions up to 10^15, the combined low part is renormalized. For example,
            // 999,999,999,999,000 + 5,000 gives B + 1 and a low part of 4,000.
            if (_cutNumber >= _value)
            {
                _myGoldB += (_myGold + _value) / _cutNumber;
                _myGold = (_myGold + _value) % _cutNumber;
            }
            else
            {
                // For larger additions, the value's high part moves straight into _myGoldB and its
                // low part is added, with one carry if the low part reaches 10^15. For example,
                // adding 2.3e15 to a low part of 8e14 gives B + 2 and then B + 1 more, with a low
                // part of 1e14.
                _myGoldB += _value / _cutNumber;
                _myGold += (_value) % _cutNumber;
                if (_myGold >= _cutNumber)
                {
                    _myGoldB++;
                    _myGold = _myGold - _cutNumber;
                }
            }
        }
        else
        {
            _myGold += _value;
        }
        // Only the high part is clamped.
        if (_myGoldB > _limitGold)
        {
            _myGoldB = _limitGold;
        }
    }
    /// <summary>
    /// Subtracts from the two-part balance. It assumes CanGoldSpend passed, so any borrow from
    /// _myGoldB has something to take. For example, a low part of 100 and a cost of 500 give B − 1
    /// and a low part of 100 + 10^15 − 500 = 999,999,999,999,600.
    /// </summary>
    void BigNumberSubtract(long _value)
    {
        if (_myGold < _value)
        {
            if (_cutNumber >= _value)
            {
                _myGoldB--;
                _myGold += (_cutNumber - _value);
            }
            else
            {
                // For costs above 10^15, the cost's high and low parts are taken separately,
                // borrowing one from the high part when the low part goes negative.
                _myGoldB -= _value / _cutNumber;
                _myGold -= _value % _cutNumber;
                if (_myGold < 0)
                {
                    _myGoldB--;
                    _myGold = _cutNumber + _myGold;
                }
            }
        }
        else
        {
            _myGold -= _value;
        }
    }

    /// <summary>
    /// Writes the balance as one grouped number. With B = 3 and a low part of 42 the label reads
    /// "3,000,000,000,000,042".
    /// </summary>
    void MyGoldToTextLabel()
    {
        string _showGoldString = string.Empty;
        // The "###,##0" format prints 0 for a zero balance.
        if (_myGoldB == 0)
        {
            _showGoldString = _myGold.ToString("###,##0");
        }
        else if (_myGoldB > 0)
        {

            _showGoldString = _showGoldString + _myGoldB.ToString("###,###") + ",";
            _showGoldString += _myGold.ToString(_formatString);
        }
        _labelMyGold.text = _showGoldString;
    }

    /// <summary>
    /// Shortens a number by powers of 1000 with two decimals: 1,234,567 becomes "1.23M" and 999
    /// becomes "999.00". From 1e24 up, every value keeps the Y suffix, however many digits lead.
    /// </summary>
    public static string KMBMaker(double num)
    {
        double d;
        string suffix;

        if (num < 1000) { d = num; suffix = string.Empty; }
        else if (num < 1e6) { d = (num / 1e3); suffix = "K"; }
        else if (num < 1e9) { d = num / 1e6; suffix = "M"; }
        else if (num < 1e12) { d = num / 1e9; suffix = "B"; }
        else if (num < 1e15) { d = num / 1e12; suffix = "T"; }
        else if (num < 1e18) { d = num / 1e15; suffix = "P"; }
        else if (num < 1e21) { d = num / 1e18; suffix = "E"; }
        else if (num < 1e24) { d = num / 1e21; suffix = "Z"; }
        else { d = num / 1e24; suffix = "Y"; }

        return d.ToString("f2") + suffix;
    }
}

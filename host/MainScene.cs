/*
 * Builds every object of the Main scene in a fixed order. Most sections create a manager object,
 * make its widgets with the Make helpers, and then add the manager component, whose set callback
 * receives references to the objects just made. Buttons are mostly Make.Send widgets that send a
 * message name and a fixed string to a manager. Templates that are copied at run time are parented
 * under Engine.Prefabs. Some sections depend on objects made earlier: Items finds ItemMgr by name,
 * Options gets the coupon panel that Mail returns, and the Helpers sound reads a static asset
 * link.
 */
using UnityEngine;

/// <summary>
/// The Main scene: the field with its units, the upgrade bar, the shop, buildings, conquest, items,
/// chest, boss, fever, mini game, kingdoms, rebirth, mailbox, coupon, options and the managers.
/// Managers that others read in Awake come first, since objects wake in creation order.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// Parallel to _upgradeNames. Index i pairs the message sent to SystemMgr with the name used
	/// for the button and labels; i = 4 makes "Bn_WorkerCount" send "WorkCountAdd" and creates
	/// "Label_WorkerCountLv" and "Label_WorkerCountGold". Both arrays need eight entries, because
	/// System loops eight times.
	/// </summary>
	static readonly string[] _upgrades = { "HeroCountAdd", "HeroStrUp", "HeroEarnGoldUp", "TapGoldUp", "WorkCountAdd", "WorkerSpeedUp", "WorkerEarnGoldUp", "ChestChargeUp" };
	static readonly string[] _upgradeNames = { "HeroCount", "HeroStr", "HeroEarnGold", "TapGold", "WorkerCount", "WorkerSpeed", "WorkEarnGold", "ChestCharge" };

	public static void Build()
	{
		Make.Obj("SystemFormulaMgr").Add<SystemFormulaMgr>();
		Shop();
		Make.Obj("BuffMgr").Add<BuffMgr>();
		// The three item slot templates are built inside the callback and stored on ItemMgr before
		// Field and the later sections run.
		Make.Obj("ItemMgr").Add<ItemMgr>(i => {
			i._itemSlotObj = ItemSlot();
			i._itemSlotObjMain = ItemSlotMain();
			i._rareItemSlotObj = RareItemSlot();
		});
		Field();
		System();
		Make.Obj("AchieveMgr").Add<AchieveMgr>();
		Make.Obj("PlayTimeMgr").Add<PlayTimeMgr>();
		Buildings();
		Conquest();
		Items();
		Chest();
		Boss();
		Fever();
		MiniGame();
		Kingdoms();
		Rebirth();
		// Mail runs first because it returns the coupon panel that Options wires to its coupon
		// button.
		Options(Mail());
		Helpers();
	}

	static void Shop()
	{
		GameObject _shop = Make.Obj("Panel_Shop");
		// The panel starts 1500 units to the right with its spring disabled. The open button moves
		// it to zero, and the close button moves it back to 1500.
		_shop.transform.localPosition = new Vector3(1500, 0, 0);
		_shop.Add<SpringPosition>(s => s.enabled = false);
		GameObject _open = Make.Button("Bn_ShopOpen").gameObject;
		_open.Add<BN_SpringPosition>(b => { b._moveTarget = _shop; b._moveTargetPosition = Vector3.zero; });
		_open.Add<BN_SoundCall>(b => b._soundNum = 2);
		_open.Add<CameraDragOnOff>(c => c._uiOn = true);
		// The back key name is "Bn_ShopClose" while the shop is opened and "Bn_Quit" after it
		// closes, which matches the BackKeyMgr setting in Options.
		_open.Add<BackKeyConnect>(b => b._backKeyName = "Bn_ShopClose");
		GameObject _close = Make.Button("Bn_ShopClose", _shop).gameObject;
		_close.Add<BN_SpringPosition>(b => { b._moveTarget = _shop; b._moveTargetPosition = new Vector3(1500, 0, 0); });
		_close.Add<CameraDragOnOff>(c => c._uiOn = false);
		_close.Add<BackKeyConnect>(b => b._backKeyName = "Bn_Quit");
		foreach(string _name in new[] { "Label_BuyBuffEarnGoldUpRuby", "Label_BuyBuffLvupGoldDownRuby", "Label_BuyBuffEarnGoldUpInfo", "Label_BuyBuffLvupGoldDownInfo" })
		{
			Make.Label(_name, _shop);
		}
		Make.Label("Label_BuffInfo");

		GameObject _shopMgr = Make.Obj("ShopMgr");
		_shopMgr.Add<ShopMgr>();
		Make.Obj("BillingMgr").Add<BillingMgr>();
		// The buy buttons sit under the shop panel and send an empty value to ShopMgr.
		Make.Send("Bn_BuyRubyA", _shopMgr, "BuyPurchaseItemA", "", _shop);
		Make.Send("Bn_BuyRubyB", _shopMgr, "BuyPurchaseItemB", "", _shop);
	}

	/// <summary>The ground that taps land on, the camera, and the tap effects.</summary>
	static void Field()
	{
		Make.Obj("Field").Add<BoxCollider>();
		GameObject _root = Make.Obj("Camera_Root");
		_root.Add<Camera_Resolution>();
		GameObject _camera = Make.Obj("Main Camera", _root);
		// The MainCamera tag lets tag-based lookups of the main camera find this object.
		_camera.tag = "MainCamera";
		_camera.Add<Camera>(c => c.fieldOfView = 25);
		_camera.Add<CameraShake>();
		// The tap and boss-hit effects are templates under Engine.Prefabs, so each one removes
		// itself through AutoDestroy after it is shown.
		_camera.Add<TouchCamera>(t => { t._tapFx = Make.Fx("Fx_Tap", Engine.Prefabs); t._bossHitFx = Make.Fx("Fx_BossHit", Engine.Prefabs); });
		Make.Sprite("Icon_OnDrag");
		Make.Send("Bn_TurnTap", _camera, "TurnTap");
		Make.Send("Bn_ZoomIn", _camera, "ZoomIn");
		Make.Send("Bn_ZoomOut", _camera, "ZoomOut");
		Make.Obj("TapScreenPosition").Add<TapScreenPosition>(t => t.particle = Make.Fx("Fx_TapParticle", Engine.Prefabs));
	}

	static void System()
	{
		GameObject _system = Make.Obj("SystemMgr");
		GameObject _buttons = Make.Obj("ButtonGroup_Down");
		GameObject[] _levelupBn = new GameObject[8];
		for(int i = 0; i < 8; i++)
		{
			_levelupBn[i] = Make.Send("Bn_" + _upgradeNames[i], _system, _upgrades[i], "", _buttons);
			// Spaces the eight buttons 100 units apart: i = 0 sits at -350 and i = 7 at 350.
			_levelupBn[i].transform.localPosition = new Vector3(-350 + i * 100, 0, 0);
			Make.Label("Label_" + _upgradeNames[i] + "Lv");
			Make.Label("Label_" + _upgradeNames[i] + "Gold");
		}
		Make.Label("Label_MyLevel");
		Make.Pop(Make.Label("Label_MyGold").gameObject);
		Make.Label("Label_MyRuby");
		// Label returns the label, so .transform.parent reaches the new group, and the group is
		// placed at height 900. The next messages stack at 1100, 1300, 1500, 1700 and 2100.
		Make.Label("Label_LevelupMessage", Make.Pop(Make.Obj("LevelupMessageGroup"))).transform.parent.localPosition = new Vector3(0, 900, 0);
		Make.Label("Label_FeverMessage", Make.Obj("FeverMessageGroup")).transform.parent.localPosition = new Vector3(0, 1100, 0);
		Make.Label("Label_SkillMessage", Make.Obj("SkillMessageGroup")).transform.parent.localPosition = new Vector3(0, 1500, 0);
		Make.Label("Label_DelayTimeGold").transform.localPosition = new Vector3(0, 1700, 0);
		Make.Obj("GoldLessMessageGroup").transform.localPosition = new Vector3(0, 1300, 0);
		Make.Label("Label_AssetAddMessage").gameObject.Add<SpringPosition>(s => s.enabled = false);
		Make.Label("LabelInfoMessage").transform.localPosition = new Vector3(0, 2100, 0);
		Make.Label("Label_DPS").gameObject.Add<UIAnchor>(a => a.enabled = false);
		Make.Label("Label_DPS_b");
		Make.Obj("Tutorial_Tap");
		Make.Pop(Make.Obj("Home_Tower"));
		Make.Obj("Text_HomeLv").Add<TextMesh>();
		Make.Label("Label_HeroCount");
		Make.Label("Label_WorkerCount");
		Make.Sprite("icon_MainKingdomFlag");
		Make.Label("Label_DungeonName");
		Make.Sound("Sound_Levelup", 2);
		Make.Sound("Sound_Clear", 3);
		Make.Sound("Sound_Attack", 0);
		Make.Send("Bn_Quit", _system, "GameQuit");

		// The entry order matters to readers of this link: 0 is the building number effect, 1 the
		// hero number effect and 2 the chest-open effect.
		Make.Obj("Fx_ObjectLink").Add<ObjectLink>(o => o._object = new[] { NumberFx("Fx_Building"), NumberFx("Fx_Hero"), Make.Fx("Fx_ChestOpen", Engine.Prefabs) });
		GameObject[] _monsters = new GameObject[3];
		// The three monsters and three heroes are linked in index order, so entry i is "Monster_i"
		// or "Hero_i".
		for(int i = 0; i < 3; i++) _monsters[i] = Monster("Monster_" + i);
		Make.Obj("Monster_ObjLink").Add<ObjectLink>(o => o._object = _monsters);
		GameObject[] _heroes = new GameObject[3];
		for(int i = 0; i < 3; i++) _heroes[i] = Hero("Hero_" + i);
		Make.Obj("Hero_ObjLink").Add<ObjectLink>(o => o._object = _heroes);
		Make.Obj("HeroGroup");
		Make.Obj("TargetGroup");
		Make.Obj("Hero_MaterialLink").Add<MaterialLink>(m => m._material = Make.Materials(3));
		for(int i = 0; i < 10; i++)
		{
			// Places ten mines in a row at z 12, from x -9 (i = 0) to x 9 (i = 9) in steps of 2.
			Make.Pop(Make.Obj("MineObj_" + i)).transform.position = new Vector3(-9 + i * 2, 0, 12);
		}

		GameObject _homeCount = Make.Obj("HomeCountGroup");
		GameObject _homeCountText = Make.Fx("Text_HomeCount", _homeCount, false);
		_homeCountText.Add<TextMesh>();
		// The inactive count text rises one unit while its tween plays.
		_homeCountText.Add<TweenPosition>(t => { t.from = Vector3.zero; t.to = new Vector3(0, 1, 0); });
		GameObject _workers = Make.Obj("WorkerGroup");
		GameObject _worker = Make.Model("Worker", _workers, false);
		_worker.Add<WorkerMove>(w => {
			w._heroAnimator = _worker.GetComponent<Animator>();
			// Child 0 is the "Skin" child that Make.Model adds.
			w._heroSkin = _worker.transform.GetChild(0).gameObject;
			w._aniName = new[] { "Idle", "Run", "Run_Home" };
		});
		TextMesh[] _ingame = new TextMesh[3];
		string[] _ingameNames = { "Text_TapGold", "Text_HeroEarnGold", "Text_WorkerEarnGold" };
		for(int i = 0; i < 3; i++) _ingame[i] = Make.Obj(_ingameNames[i]).Add<TextMesh>();

		_system.Add<AudioSource>();
		// Added after the AudioSource and every object it references exist, so the callback can
		// fill in all of its fields.
		_system.Add<SystemMgr>(s => {
			s._eventFx = new[] { Make.Fx("Fx_Levelup", Engine.Prefabs) };
			s._levelupBn = _levelupBn;
			s._ingameLabel = _ingame;
			s._homeCountText = _homeCountText;
			s._workerObj = _worker;
		});

		GameObject _rate = Make.Obj("Panel_RatePopup");
		// The rate popup waits 1500 units to the left with its spring disabled.
		_rate.transform.localPosition = new Vector3(-1500, 0, 0);
		_rate.Add<SpringPosition>(s => s.enabled = false);
		GameObject _rateMgr = Make.Obj("RatePopupMgr");
		_rateMgr.Add<RatePopupMgr>(r => r.panelRatePopup = _rate);
		Make.Send("Bn_RateIt", _rateMgr, "OpenRatingPage", "", _rate);
		Make.Send("Bn_NoThanks", _rateMgr, "NoThanks", "", _rate);
	}

	/// <summary>An effect that shows a number on its text child, linked as the first entry of its ObjectLink.</summary>
	static GameObject NumberFx(string name)
	{
		GameObject _fx = Make.Fx(name, Engine.Prefabs);
		GameObject _text = Make.Obj("Text", _fx);
		_text.Add<TextMesh>();
		// The text child is entry 0 of the effect's link.
		_fx.Add<ObjectLink>(o => o._object = new[] { _text });
		return _fx;
	}

	static GameObject Monster(string name)
	{
		GameObject _monster = Make.Model(name, Engine.Prefabs);
		_monster.Add<BoxCollider>();
		_monster.Add<MonsterMove>(m => m._monsterAnimator = _monster.GetComponent<Animator>());
		// The destroy timer starts disabled, so a monster stays until something enables it.
		_monster.Add<AutoDestroy>(a => { a._delayTime = 1.0f; a.enabled = false; });
		// Reacts to colliders tagged "Hero", the tag set in Hero.
		_monster.Add<Trigger_SendMessage>(t => { t._tagName = "Hero"; t._message = "ShowHitFx"; });
		return _monster;
	}

	static GameObject Hero(string name)
	{
		GameObject _hero = Make.Model(name, Engine.Prefabs);
		_hero.tag = "Hero";
		_hero.Add<BoxCollider>();
		GameObject _hit = Make.Obj("Fx_Hit", _hero, false);
		_hero.Add<HeroMove>(h => {
			h._heroAnimator = _hero.GetComponent<Animator>();
			// Fx_Hit is added after Model's Skin child, so child 0 is still the skin.
			h._heroSkin = _hero.transform.GetChild(0).gameObject;
			h._fxHit = _hit;
			h._aniName = new[] { "Idle", "Run_Home", "Run", "Attack" };
		});
		return _hero;
	}

	static void Buildings()
	{
		Make.Obj("Panel_Building");
		GameObject _slot = Make.Button("BuildingSlotOrizin").gameObject;
		GameObject _fx = Make.Fx("Fx_GetGold", _slot, false);
		GameObject _fxLabel = Make.Obj("Text_GetGold", _fx);
		_fxLabel.Add<TextMesh>();
		// Clicking the slot sends ClickLevelup to the slot itself.
		_slot.Add<BN_SendMessage_Self>(b => { b._sendMessageTarget = _slot; b._message = "ClickLevelup"; });
		_slot.Add<BuildingState>(b => {
			b._labelBuildingName = Make.Label("Label_BuildingName", _slot);
			b._labelBuildingInfo = Make.Label("Label_BuildingInfo", _slot);
			b._labelLvupGoldLabel = Make.Label("Label_LvupGold", _slot);
			b._fxGetGold = _fx;
			b._fxGetGoldLabel = _fxLabel.GetComponent<TextMesh>();
		});

		GameObject[] _objs = new GameObject[7];
		TextMesh[] _texts = new TextMesh[7];
		for(int i = 0; i < 7; i++)
		{
			// Seven inactive buildings, each with the pop tween and its own level text.
			_objs[i] = Make.Pop(Make.Obj("BuildingObj_" + i, null, false));
			_objs[i].Add<Test_RandomDelayTween>();
			_texts[i] = Make.Obj("Text_BuildingLv", _objs[i]).Add<TextMesh>();
		}
		// _buildingAll is an array of seven empty entries here. The objects and level texts are
		// paired by index.
		Make.Obj("BuildingMgr").Add<BuildingMgr>(b => { b._buildingAll = new BuildingState[7]; b._buildingObj = _objs; b._buildingLvText = _texts; });
	}

	static void Conquest()
	{
		Make.Obj("Panel_Conquest");
		GameObject _slot = Make.Button("ConquestSlotOrizin").gameObject;
		GameObject[] _heroes = new GameObject[5];
		// Five inactive hero markers under the slot template.
		for(int i = 0; i < 5; i++) _heroes[i] = Make.Obj("ConquestHero_" + i, _slot, false);
		_slot.Add<ConquestState>(c => {
			c._labelConquestName = Make.Label("Label_ConquestName", _slot);
			c._labelConquestInfo = Make.Label("Label_ConquestInfo", _slot);
			c._labelLvupGoldLabel = Make.Label("Label_LvupGold", _slot);
			c._labelConquestContryCountA = Make.Label("Label_ConquestCount", _slot);
			c._rubyIcon = Make.Obj("Icon_Ruby", _slot);
			c._conquestHero = _heroes;
		});
		GameObject[] _icons = new GameObject[5];
		UILabel[] _labels = new UILabel[5];
		for(int i = 0; i < 5; i++)
		{
			_icons[i] = Make.Obj("ConquestIcon_" + i);
			// Icon i and label i share an index in ConquestMgr's arrays.
			_labels[i] = Make.Label("Label_ConquestIconCount_" + i, _icons[i]);
		}
		Make.Obj("ConquestMgr").Add<ConquestMgr>(c => { c._conquestIcon = _icons; c._conquestIconLabel = _labels; });
	}

	static GameObject ItemSlot()
	{
		GameObject _slot = Make.Sprite("ItemSlot", Engine.Prefabs).gameObject;
		_slot.Add<ItemState>(s => {
			s._itemImg = Make.Sprite("Icon_Item", _slot);
			s._labelItemName = Make.Label("Label_ItemName", _slot);
			s._labelItemCount = Make.Label("Label_ItemCount", _slot);
		});
		return _slot;
	}

	static GameObject ItemSlotMain()
	{
		GameObject _slot = Make.Sprite("ItemSlotMain", Engine.Prefabs).gameObject;
		GameObject _count = Make.Label("Label_Count", _slot).gameObject;
		// The count label is entry 0 of the main slot's link.
		_slot.Add<ObjectLink>(o => o._object = new[] { _count });
		return _slot;
	}

	static GameObject RareItemSlot()
	{
		GameObject _slot = Make.Sprite("RareItemSlot", Engine.Prefabs).gameObject;
		GameObject _make = Make.Button("Bn_MakeItem", _slot).gameObject;
		// Both buttons send their message to the slot itself, so RareItemState receives MakeItem
		// and EquipItem.
		_make.Add<BN_SendMessage_Self>(b => { b._sendMessageTarget = _slot; b._message = "MakeItem"; });
		Make.Button("Bn_EquipItem", _slot).gameObject.Add<BN_SendMessage_Self>(b => { b._sendMessageTarget = _slot; b._message = "EquipItem"; });
		_slot.Add<RareItemState>(r => {
			r._itemImg = Make.Sprite("Icon_RareItem", _slot);
			r._questItemImg = Make.Sprite("Icon_QuestItem", _slot);
			r._labelItemName = Make.Label("Label_ItemName", _slot);
			r._labelItemInfo = Make.Label("Label_ItemInfo", _slot);
			r._labelQuestItemInfo = Make.Label("Label_QuestItemInfo", _slot);
			r._bnMakeItem = _make;
		});
		return _slot;
	}

	static void Items()
	{
		GameObject _group = Make.Obj("ItemGroup");
		_group.transform.localPosition = new Vector3(50, 1500, 0);
		Make.Obj("ScreenScrollRare");
		Make.Label("Label_EquipItemInfo");
		Make.Obj("ItemSlotGroupMain");
		// Thirty equip slots start tinted at half grey.
		for(int i = 0; i < 30; i++) Make.Sprite("EquipItem_" + i).color = new Color(0.5f, 0.5f, 0.5f);
		// Find sees only active objects, so ItemMgr must be created active earlier in Build, which
		// it is.
		Make.Send("Bn_ShowItemGroup", GameObject.Find("ItemMgr"), "ShowItemGroup");
	}

	static void Chest()
	{
		GameObject _call = Make.Obj("RandomItemCall");
		GameObject _group = Make.Obj("RandomItemCallGroup");
		Make.Sprite("Icon_RandomIconCall", _group);
		UISprite _itemImg = Make.Sprite("Icon_ItemImg_random", _group);
		string[] _frames = new string[10];
		// Frame names run from "Icon_Item_0" to "Icon_Item_9", switched every 0.1 seconds.
		for(int i = 0; i < 10; i++) _frames[i] = "Icon_Item_" + i;
		_itemImg.gameObject.Add<SpriteLoopAni>(s => { s._targetSprite = _itemImg; s._spriteNameGroup = _frames; s._delayTime = 0.1f; });
		Make.Label("Label_ItemName_random", _group);
		// The group is shown before the message, so the icon inside it is active when StartAni reaches it.
		GameObject _show = Make.Button("Bn_ShowRandomItemUi").gameObject;
		_show.Add<UIButtonActivate>(u => u.target = _group);
		_show.Add<BN_SendMessage_String>(b => { b._sendMessageTarget = _call; b._message = "ShowRandomItemGroup"; b._value = ""; });

		// The chest starts inactive, and pressing it sends OpenChest to RandomItemCall.
		GameObject _chest = ChestObj("Chest", _call);
		UISprite _icon = Make.Send("Icon_Chest", _call, "AppearChestA").GetComponent<UISprite>();
		// One inactive "ready" sprite is shared: RandomItemCall holds it as _iconFever and
		// CooltimeButton as _feverSprite.
		UISprite _ready = Make.Sprite("Icon_ChestReady", null, false);
		UISprite _black = Make.Sprite("Icon_ChestBlack");
		UILabel _left = Make.Label("Label_ChestLeftTime");
		_call.Add<RandomItemCall>(r => {
			r._chestObj = _chest;
			r._chestAni = _chest.GetComponent<Animation>();
			r._iconChest = _icon;
			r._iconChestBlack = _black;
			r._iconFever = _ready;
			r._labelLeftTime = _left;
		});
		// Shares the black cover, the ready sprite and the time label with RandomItemCall.
		_icon.gameObject.Add<CooltimeButton>(c => {
			c._buttonObj = _icon.gameObject;
			c._coverSprite = _black;
			c._feverSprite = _ready;
			c._skillDuringTimeLabel = _left;
		});
	}

	/// <summary>A chest that pops up, plays open and close, and opens when pressed.</summary>
	static GameObject ChestObj(string name, GameObject owner)
	{
		// Inactive with the pop tween. Pressing it sends OpenChest to whichever owner is passed
		// in: RandomItemCall for Chest, BossMonsterMgr for BossChest.
		GameObject _chest = Make.Pop(Make.Obj(name, null, false));
		_chest.Add<Animation>();
		_chest.Add<BoxCollider>();
		_chest.Add<MouseDown_SendMessage>(m => { m._sendMessageTarget = owner; m._message = "OpenChest"; });
		return _chest;
	}

	static void Boss()
	{
		GameObject _mgr = Make.Obj("BossMonsterMgr");
		GameObject _group = Make.Obj("BossGaugeGroup");
		// When a gauge sends its message, BossMonsterMgr receives BossDeath from the HP gauge and
		// BossTimeOver from the time gauge.
		GameObject _hp = Gauge("BossHpGauge", _group, _mgr, "BossDeath");
		_hp.GetComponent<GaugeHpTime>()._isHp = true;
		_hp.GetComponent<GaugeHpTime>()._setHp = 100;
		GameObject _time = Gauge("BossTimeGauge", _group, _mgr, "BossTimeOver");
		_time.GetComponent<GaugeHpTime>()._isTimer = true;
		_time.GetComponent<GaugeHpTime>()._setTime = 20;

		GameObject _boss = Make.Model("BossMonster", null, false);
		_boss.tag = "BossMonster";
		_boss.Add<BoxCollider>();
		_boss.Add<MonsterMove>(m => {
			m._isBoss = true;
			m._monsterAnimator = _boss.GetComponent<Animator>();
			// The boss can start from one of three positions, at the left, middle or right.
			m._bossStartPos = new[] { new Vector3(-15, 0, 15), new Vector3(0, 0, 18), new Vector3(15, 0, 15) };
		});
		// Every press on the boss sends BossHit to the manager.
		_boss.Add<MouseDown_SendMessage>(m => { m._sendMessageTarget = _mgr; m._message = "BossHit"; });
		GameObject _chest = ChestObj("BossChest", _mgr);

		UISprite _icon = Make.Send("Icon_Boss", _mgr, "CallBossMonster").GetComponent<UISprite>();
		_mgr.Add<BossMonsterMgr>(b => {
			b._iconBoss = _icon;
			b._iconBossBlack = Make.Sprite("Icon_BossBlack");
			b._iconFever = Make.Sprite("Icon_BossReady", null, false);
			b._labelLeftTime = Make.Label("Label_BossLeftTime");
			b._bossGaugeGroup = _group;
			b._bossHpGauge = _hp;
			b._bossTimeGauge = _time;
			b._bossObj = _boss;
			b._chestObj = _chest;
			b._chestAni = _chest.GetComponent<Animation>();
		});
	}

	static GameObject Gauge(string name, GameObject parent, GameObject target, string message)
	{
		GameObject _gauge = Make.Obj(name, parent);
		UISprite _bar = Make.Sprite("Bar", _gauge);
		// Every gauge built here sends its message to the target given.
		_gauge.Add<GaugeHpTime>(g => { g._gaugeBar = _bar; g._doSendMessage = true; g._sendMessageTarget = target; g._sendMessage = message; });
		return _gauge;
	}

	static void Fever()
	{
		GameObject _mgr = Make.Obj("FeverMgr");
		UISprite _icon = Make.Send("Icon_Fever", _mgr, "OnFeverTime").GetComponent<UISprite>();
		_mgr.Add<FeverMgr>(f => {
			f._iconFever = _icon;
			f._iconFeverBlack = Make.Sprite("Icon_FeverBlack");
			f._iconFeverOn = Make.Sprite("Icon_FeverOn");
			f._labelLeftTime = Make.Label("Label_FeverLeftTime");
			f._feverObj = Make.Obj("FeverObj", null, false);
		});
	}

	static void MiniGame()
	{
		GameObject _mgr = Make.Obj("MiniGame");
		// The panel starts inactive. Bn_MiniGameOpen activates it, and the close button sets state
		// false to hide it again.
		GameObject _panel = Make.Obj("Panel_MiniGame", null, false);
		Make.Button("Bn_MiniGameOpen").gameObject.Add<UIButtonActivate>(u => u.target = _panel);
		GameObject _hero = Make.Model("MiniGame_Hero", _panel);
		_hero.Add<BoxCollider>();
		// A trigger on the hero's collider sends HeroDeath. A trigger on the attack zone sends
		// MonsterDeath and destroys after 0.2 seconds.
		_hero.Add<TriggerSendMessage>(t => { t._messageTarget = _mgr; t._message = "HeroDeath"; });
		GameObject _zone = Make.Obj("MiniGame_AttackZone", _hero);
		_zone.Add<BoxCollider>();
		_zone.Add<TriggerSendMessage>(t => { t._messageTarget = _mgr; t._message = "MonsterDeath"; t._isDestroy = true; t._delayDestroyTime = 0.2f; });
		// The monster template starts inactive under its group and is tagged "Monster".
		GameObject _monster = Make.Obj("MiniGame_Monster", Make.Obj("MiniGame_MonsterGroup", _panel), false);
		_monster.tag = "Monster";
		_monster.Add<BoxCollider>();
		_monster.Add<MiniGameMonsterMove>(m => m._speed = 250);
		GameObject _reward = Make.Label("MiniGame_Reward", _panel).gameObject;
		GameObject _fxGroup = Make.Obj("MiniGame_FxGroup", _panel);
		GameObject _close = Make.Button("Bn_MiniGameClose", _panel).gameObject;
		_close.Add<UIButtonActivate>(u => { u.target = _panel; u.state = false; });
		_mgr.Add<MiniGame>(m => {
			m._heroBox = _hero;
			m._monsterBox = _monster;
			m._bnStart = Make.Send("Bn_MiniGameStart", _mgr, "GameStart", "", _panel);
			m._bnClose = _close;
			m._rewardGroup = _reward;
			m._iconGold = Make.Obj("Icon_RewardGold", _reward);
			m._fxPosition = Make.Obj("MiniGame_FxPosition", _panel);
			m._fxHighScore = Make.Obj("Fx_HighScore", _panel, false);
			m._fxHitLabel = Make.Fx("Fx_HitLabel", _fxGroup, false);
			m._fxHeroDeth = Make.Fx("Fx_HeroDeath", _fxGroup, false);
			m._heroAni = _hero.GetComponent<Animator>();
			m._labelMonDeathCount = Make.Label("Label_MonDeathCount", _panel);
			m._labelBestScore = Make.Label("Label_BestScore", _panel);
		});
	}

	static void Kingdoms()
	{
		GameObject _mgr = Make.Obj("KingdomMgr");
		KingdomStat[] _stats = new KingdomStat[3];
		for(int i = 0; i < 3; i++)
		{
			GameObject _stat = Make.Obj("KingdomStat_" + i);
			// Each stat gets an id from 0 to 2. Its inactive move button sends that id as text,
			// e.g. "1", with ShowPopupKingdomMove.
			int _id = i;
			_stats[i] = _stat.Add<KingdomStat>(k => {
				k._kingdomId = _id;
				k._labelStat = Make.Label("Label_Stat", _stat);
				k._labelGold = Make.Label("Label_Gold", _stat);
				k._labelUnlockInfo = Make.Label("Label_UnlockInfo", _stat);
				k._lockGroup = Make.Obj("LockGroup", _stat);
				k._bnMove = Make.Send("Bn_Move", _mgr, "ShowPopupKingdomMove", _id.ToString(), _stat, false);
				k._playingMark = Make.Obj("PlayingMark", _stat, false);
			});
		}
		GameObject _popup = Make.Obj("Popup_KingdomMove", null, false);
		Make.Send("Bn_MoveKingdom", _mgr, "MoveKingdom", "", _popup);
		Make.Send("Bn_Kingdom", _mgr, "KingdomDataUpdate");
		// A disabled loader for the KingdomMove scene with a 0.1-second delay.
		Make.Loading("PreLoading_KingdomMove", "KingdomMove", 0.1f);
		_mgr.Add<KingdomMgr>(k => {
			k._kingdomStatAll = _stats;
			k._popupKingdomMove = _popup;
			k._labelMoveKingdomName = Make.Label("Label_MoveKingdomName", _popup);
			k._iconMoveKingdomFlag = Make.Sprite("Icon_MoveKingdomFlag", _popup);
		});
		// Three materials, "Kingdom_0" to "Kingdom_2". The ground reads them through a
		// MeshRenderer, and the flag through a SkinnedMeshRenderer, marked by _skinMeshRenderer.
		Make.Obj("Map_MaterialLink").Add<MaterialLink>(m => m._material = Make.Materials(3));
		GameObject _ground = Make.Obj("Map_Ground");
		_ground.Add<MeshRenderer>();
		_ground.Add<MaterialLinkInput>();
		GameObject _flag = Make.Obj("Map_Flag");
		_flag.Add<SkinnedMeshRenderer>();
		_flag.Add<MaterialLinkInput>(m => m._skinMeshRenderer = true);
	}

	static void Rebirth()
	{
		GameObject _mgr = Make.Obj("RebirthMgr");
		UISprite[] _icons = new UISprite[20];
		// Twenty prestige icons, "Icon_Prestige_0" to "Icon_Prestige_19".
		for(int i = 0; i < 20; i++) _icons[i] = Make.Sprite("Icon_Prestige_" + i);
		UISprite _bn = Make.Send("Bn_Rebirth", _mgr, "RebirthGo").GetComponent<UISprite>();
		// The rebirth button starts with its collider off, so it cannot be clicked at first.
		_bn.GetComponent<BoxCollider>().enabled = false;
		Make.Send("Bn_RebirthCheck", _mgr, "CanRebirthCheck");
		Make.Send("Bn_RebirthInfo", _mgr, "CallRebirthInfo", "Gold +0%_Gold +10%");
		_mgr.Add<RebirthMgr>(r => {
			r._labelRebirthInfo = Make.Label("Label_RebirthInfo");
			r._labelNextRebirthInfo = Make.Label("Label_NextRebirthInfo");
			r._rebirthBn = _bn;
			r._prestigeIcon = _icons;
			r._labelCanRebirthLv = Make.Label("Label_CanRebirthLv");
		});
	}

	/// <summary>The mailbox and the coupon panel, which it returns for the options' coupon button.</summary>
	static GameObject Mail()
	{
		GameObject _slot = Make.Button("PostItem", Engine.Prefabs).gameObject;
		GameObject[] _rewardIcon = new GameObject[4];
		// Four inactive reward icons under the post slot template, which lives under
		// Engine.Prefabs.
		for(int i = 0; i < 4; i++) _rewardIcon[i] = Make.Obj("Icon_Reward_" + i, _slot, false);
		_slot.Add<PostItem>(p => {
			p._bnGetReward = Make.Sprite("Bn_GetReward", _slot).gameObject;
			p._labelItemName = Make.Label("Label_ItemName", _slot);
			p._labelItemInfo = Make.Label("Label_ItemInfo", _slot);
			p._labelReward = Make.Label("Label_Reward", _slot);
			p._rewardIcon = _rewardIcon;
		});
		Make.Obj("PostMgr").Add<PostMgr>(p => { p._panelPost = Make.Obj("Panel_Post"); p._postSlotObj = _slot; p._postIcon = Make.Obj("Icon_Post", null, false); });
		Make.Obj("PostDataFromWeb").Add<PostDataFromWeb>();

		Make.Obj("WebDataMgr").Add<WebDataMgr>(w => w._panelLoading = Make.Obj("Panel_Loading", null, false));
		GameObject _coupon = Make.Obj("EventCouponMgr");
		_coupon.Add<EventCouponMgr>();
		GameObject _panel = Make.Obj("Panel_EnterCoupon", null, false);
		Make.Label("Label_Input_Coupon", _panel);
		Make.Send("Bn_EnterCoupon", _coupon, "EnterCoupon", "", _panel);
		// Entry 0 is the success message and entry 1 the failure message; both start inactive.
		_panel.Add<ObjectLink>(o => o._object = new[] { Make.Obj("Message_CouponOk", _panel, false), Make.Obj("Message_CouponFail", _panel, false) });
		Make.Button("Bn_CouponClose", _panel).gameObject.Add<UIButtonActivate>(u => { u.target = _panel; u.state = false; });
		return _panel;
	}

	static void Options(GameObject couponPanel)
	{
		GameObject _option = Make.Obj("OptionMgr");
		Make.Label("Label_BuildVersions");
		Make.Label("Label_UnitLimitOptionCount");
		Make.Send("Bn_Mail", _option, "CreditsMailto");
		Make.Send("Bn_MoreGame", _option, "GoMoreGame");
		Make.Send("Bn_DataSave", _option, "GoGameDataSave");
		_option.Add<OptionMgr>(o => {
			o._labelCsCode = Make.Label("Label_CsCode");
			o._bnPurchaseRestore = Make.Sprite("Bn_PurchaseRestore").gameObject;
			// The coupon button starts inactive; when clicked, it activates the panel from Mail.
			o._bnCouponEnter = Make.Button("Bn_CouponEnter", null, false).gameObject;
			o._bnCouponEnter.Add<UIButtonActivate>(u => u.target = couponPanel);
		});

		GameObject _sound = Make.Obj("SoundMgr");
		Make.Sprite("CheckMarkSound");
		_sound.Add<SoundMgr>();
		Make.Send("Bn_Sound", _sound, "VolumeChange");

		GameObject _gps = Make.Obj("GpsMgr");
		string[] _achieve = new string[21];
		// i / 7 picks the letter and i % 7 the digit: i = 0 gives "ACHIEVE_A0", i = 8 gives
		// "ACHIEVE_B1" and i = 20 gives "ACHIEVE_C6".
		for(int i = 0; i < 21; i++) _achieve[i] = "ACHIEVE_" + "ABC"[i / 7] + (i % 7);
		_gps.Add<GpsMgr>(g => { g._lbHighestLevelName = "LB_HIGHEST_LEVEL"; g.ACHIEVEMENT_NAME = _achieve; });
		Make.Send("Bn_Ranking", _gps, "ShowRankingLeaderboard");

		// "Bn_Quit" is also the back key name the shop's close button sets.
		Make.Obj("BackKeyMgr").Add<BackKeyMgr>(b => b._connectedBackKey = "Bn_Quit");
		Make.Obj("CheatMgr").Add<CheatMgr>();
		Make.Label("Label_Title_Gold").gameObject.Add<LanguageMgr>(l => l._textId = "TRANS_55");
		Make.Label("Label_Title_Ruby").gameObject.Add<LanguageMgr>(l => l._textId = "TRANS_56");
	}

	/// <summary>The field's decorations: drifting clouds, wandering villagers, a guard, scrolling tiles and a looping sound.</summary>
	static void Helpers()
	{
		// The cloud moves between x -5 and 5 at speed 2, pausing 0.5 at each end.
		Make.Obj("Cloud_0").Add<MoveLoop>(m => { m._maxX = 5; m._minX = -5; m._speed = 2; m._pauseTime = 0.5f; });
		Make.Obj("TopPosObj").transform.position = new Vector3(-10, 0, -10);
		Make.Obj("EndPosObj").transform.position = new Vector3(10, 0, 10);
		Make.Obj("Villager_0").Add<RandomMove>();
		Make.Model("Guard_0", null).Add<RandomAnimation>();
		GameObject _tiles = Make.Obj("TileGroup");
		_tiles.Add<Move_TileLoop>(m => m._speed = 2);
		for(int i = 0; i < 3; i++)
		{
			GameObject _tile = Make.Obj("Tile_" + i, _tiles);
			_tile.tag = "Tile";
			_tile.Add<BoxCollider>();
			// Tiles tagged "Tile" sit at x 0, 8 and 16 inside the moving group.
			_tile.transform.localPosition = new Vector3(i * 8, 0, 0);
		}
		GameObject _end = Make.Obj("TileEnd");
		_end.Add<BoxCollider>();
		// When a collider tagged "Tile" triggers TileEnd, it sends TileMove to the group.
		_end.Add<TriggerTile_SendMessage>(t => { t._sendMessageTarget = _tiles; t._message = "TileMove"; t._triggerTag = "Tile"; });
		GameObject _loop = Make.Obj("Sound_Loop");
		// Reads clip 3 through the static SoundDataAssetLink field, which must already hold a
		// value when Build runs.
		_loop.Add<AudioSource>(a => a.clip = SoundDataAssetLink._soundDataAssetLink._soundDataAsset[3]);
		_loop.Add<SoundLoopPlay>(s => { s._startDelay = 1; s._loopDelay = 3; });
	}
}

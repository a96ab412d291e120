/*
 * Checks the field features of the Main scene: buildings, conquest slots, items and rare-item
 * crafting, the chest and the boss. Each test either walks a first launch into Main, or uses
 * Seeded to set prefs and launch again on that save. It then drives the scene with host commands
 * and reads saved values back through the pref command. Clickable reads whether an object's
 * BoxCollider is enabled, and CheatMgr sends supply the gold and rubies a purchase needs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Buildings, conquest, items, chest, boss.</summary>
public class FieldTests
{
	static bool Clickable(string name)
	{
		return Game.Get<BoxCollider>(name).enabled;
	}

	static long Gold(Game game)
	{
		// Reads gold from saved prefs rather than from SystemMgr, joining the high part, in units
		// of 10^15, with the low part.
		return long.Parse(game.Pref("MyGoldB")) * 1000000000000000 + long.Parse(game.Pref("MyGold"));
	}

	/// <summary>From a first launch to Main, then the given prefs, then a second launch into Main.</summary>
	static Game Seeded(System.Action set)
	{
		// Runs five seconds after the relaunch, two more than the default three that Game.Seeded
		// uses.
		return new Game().ToMain().Relaunch(set, 5);
	}

	[Fact]
	public void BuildingsLevelUpUnlockTheNextPayGoldAndAddToDps()
	{
		using(Game _game = new Game().ToMain())
		{
			// Building1 stays locked until Building0 reaches level 10.
			Assert.False(Clickable("Building1"));
			_game.Run("send CheatMgr CheatAddGold");
			long _gold = Gold(_game);
			// Ten level-ups paid from cheat gold cost between 27.4 and 27.5 million in all, and
			// level 10 makes Building0 pay 10,000.
			for(int i = 0; i < 10; i++) _game.Run("click Building0");
			Assert.Equal("10", _game.Pref("BuildingLv0"));
			Assert.InRange(_gold - Gold(_game), 27400000, 27500000);
			Assert.Equal(10000, Game.Get<BuildingState>("Building0")._buildingGetGold);
			Assert.True(Clickable("Building1"));
			Assert.False(Clickable("Building2"));
			_game.Run("click Building1");
			Assert.Equal("1", _game.Pref("BuildingLv1"));
			SystemMgr _system = SystemMgr._systemMgr;
			// 14,000 is the building share on top of unit income: 10,000 from Building0 at level
			// 10 and 4,000 from Building1 at level 1.
			long _dps = _system._heroEarnGold * _system._heroCount + _system._workerEarnGold * _system._workerCount + 14000;
			Assert.Equal("[ffea00]" + _dps.ToString("###,###"), _game.Text("Label_DPS"));
			_gold = Gold(_game);
			// Within 4.1 seconds the buildings pay at least their 14,000.
			_game.Run("wait 4.1");
			Assert.True(Gold(_game) - _gold >= 14000);
		}
	}

	[Fact]
	public void SavedBuildingLevelsShowAndShortGoldOrTheLastBuildingChangeNothingElse()
	{
		using(Game _game = Seeded(() => { PlayerPrefs.SetInt("BuildingLv0", 9); PlayerPrefs.SetInt("BuildingLv5", 10); PlayerPrefs.SetInt("BuildingLv6", 9); }))
		{
			Assert.Equal("Lv.9 Farm", Game.Get<BuildingState>("Building0")._labelBuildingName.text);
			Assert.False(Clickable("Building1"));
			// Building5 at level 10 unlocks Building6 and shows its model, while Building0 at 9
			// keeps Building1 locked.
			Assert.True(Clickable("Building6"));
			Assert.True(GameObject.Find("BuildingObj_6").activeSelf);
			// Without gold the level-up fails: the level stays 9 and the gold-less message slides
			// to y 10.
			_game.Run("click Building0");
			Assert.Equal("9", _game.Pref("BuildingLv0"));
			Assert.Equal(10, GameObject.Find("GoldLessMessageGroup").transform.localPosition.y);
			// Building6 is the last building, so its level 10 unlocks nothing further, while
			// Building0 reaching 10 unlocks Building1.
			_game.Run("send CheatMgr CheatAddGold", "click Building6", "click Building0");
			Assert.Equal("10", _game.Pref("BuildingLv6"));
			Assert.True(Clickable("Building1"));
		}
	}

	[Fact]
	public void ConquestSlotIsBoughtWithRubyLevelledWithGoldAndCountsEveryMinute()
	{
		using(Game _game = new Game().ToMain())
		{
			// Level 0 marks a slot that is owned but not levelled, and -1 a slot not yet bought.
			Assert.Equal(0, Game.Get<ConquestState>("Conquest1")._conquestLv);
			Assert.Equal(-1, Game.Get<ConquestState>("Conquest2")._conquestLv);
			// With one ruby the purchase fails. After the cheat rubies it succeeds and spends
			// exactly what the cheat added, leaving 1 again.
			_game.Run("click Conquest2");
			Assert.Equal("-1", _game.Pref("ConquestLv2"));
			Assert.Equal("1", _game.Pref("MyRuby"));
			_game.Run("send CheatMgr CheatAddRuby", "click Conquest2");
			Assert.Equal("0", _game.Pref("ConquestLv2"));
			Assert.Equal("1", _game.Pref("MyRuby"));
			// Levelling from 0 needs gold: it fails at first, then reaches 1 after the cheat gold
			// and shows the slot's icon.
			_game.Run("click Conquest0");
			Assert.Equal("0", _game.Pref("ConquestLv0"));
			_game.Run("send CheatMgr CheatAddGold", "click Conquest0");
			Assert.Equal("1", _game.Pref("ConquestLv0"));
			Assert.True(GameObject.Find("ConquestIcon_0").activeSelf);
			// A minute adds one to the level-1 slot, while the slots at level 0 count nothing.
			_game.Run("wait 60");
			Assert.Equal("1", _game.Pref("ConquestContryCount0"));
			Assert.Equal("1", _game.Text("Label_ConquestIconCount_0"));
			Assert.Equal("0", _game.Pref("ConquestContryCount1"));
			Assert.Equal("0", _game.Pref("ConquestContryCount2"));
		}
	}

	[Fact]
	public void ConquestCountStopsAtItsCap()
	{
		using(Game _game = Seeded(() => { PlayerPrefs.SetInt("ConquestLv0", 5); PlayerPrefs.SetString("ConquestContryCount0", "99999999999999997"); }))
		{
			// The seeded count is 2 below the cap, and a minute at level 5 ends exactly at the cap
			// instead of passing it.
			_game.Run("wait 60");
			Assert.Equal("99999999999999999", _game.Pref("ConquestContryCount0"));
		}
	}

	[Fact]
	public void ItemsCountUpCraftIntoRareItemsWithBuffsAndEquip()
	{
		using(Game _game = new Game().ToMain())
		{
			Assert.Equal("Armor", Game.Get<ItemState>("ItemSlot_3")._labelItemName.text);
			Assert.Equal("Armor of Thunder", Game.Get<RareItemState>("RareItemSlot_23")._labelItemName.text);
			// Each ItemAdd adds one of that item, and the main-screen slot label shows the same
			// count.
			for(int i = 0; i < 3; i++) _game.Run("send ItemSlot_3 ItemAdd");
			Assert.Equal("3", _game.Pref("Item_3"));
			Assert.Equal("3", GameObject.Find("ItemSlotMain_3").GetComponent<ObjectLink>()._object[0].GetComponent<UILabel>().text);
			Assert.Equal("No item equipped", _game.Text("Label_EquipItemInfo"));
			// The button toggles the item panel between y 230 and y 1500.
			_game.Run("click Bn_ShowItemGroup");
			Assert.Equal(230, GameObject.Find("ItemGroup").transform.localPosition.y);
			_game.Run("click Bn_ShowItemGroup");
			Assert.Equal(1500, GameObject.Find("ItemGroup").transform.localPosition.y);

			_game.Launch();
			_game.Run("wait 4", "send RareItemSlot_3 MakeItem");
			Assert.Equal("1", _game.Pref("RareItemGet_3"));
			Assert.Equal("0", _game.Pref("Item_3"));
			// The craft uses all 3 of Item_3. Its buffs put 2 in buff group 3, and they show in
			// the equip info.
			Assert.Equal(2, BuffMgr._buffMgr._buffCountGroup[3]);
			Assert.Equal("\nTap gold +2%\nHero gold +1%", _game.Text("Label_EquipItemInfo"));
			// RareItemSlot_13 has not been made here, so equipping it leaves the saved equip at 3.
			_game.Run("send RareItemSlot_3 EquipItem", "send RareItemSlot_13 EquipItem");
			Assert.Equal("3", _game.Pref("EquipRareItem"));
		}
	}

	[Fact]
	public void ACraftUsesUpTheQuestItemsSharedWithOtherRareItems()
	{
		using(Game _game = Seeded(() => PlayerPrefs.SetInt("Item_3", 10)))
		{
			// Rare items 3, 23 and 13 all draw on Item_3: from 10, crafting 3 and 13 leaves 2,
			// RareItemSlot_23 is not made, and buff group 3 rises to 6.
			_game.Run("send RareItemSlot_3 MakeItem", "send RareItemSlot_23 MakeItem", "send RareItemSlot_13 MakeItem");
			Assert.Equal("2", _game.Pref("Item_3"));
			Assert.Equal("0", _game.Pref("RareItemGet_23"));
			Assert.Equal("1", _game.Pref("RareItemGet_13"));
			Assert.Equal(6, BuffMgr._buffMgr._buffCountGroup[3]);
			// After a relaunch the buff count is again 6, built from the saved crafts, and the
			// made item's craft button is hidden.
			_game.Launch();
			_game.Run("wait 4");
			Assert.Equal(6, BuffMgr._buffMgr._buffCountGroup[3]);
			Assert.False(Game.Get<RareItemState>("RareItemSlot_3")._bnMakeItem.activeSelf);
		}
	}

	[Fact]
	public void ChestCountsDownOpensGivesItsRewardAndCountsDownAgain()
	{
		using(Game _game = new Game().ToMain())
		{
			RandomItemCall _chest = RandomItemCall._randomItemCall;
			Assert.False(Clickable("Icon_Chest"));
			// The label shows the countdown's whole seconds; waiting just past it makes the chest
			// clickable and shows the ready icon.
			Assert.Equal(((int)_chest._currentTime).ToString(), _game.Text("Label_ChestLeftTime"));
			_game.Run("wait " + (_chest._currentTime + 0.1f));
			Assert.True(Clickable("Icon_Chest"));
			Assert.True(GameObject.Find("Icon_ChestReady").activeSelf);
			// A random value of 1 makes the chest give an item, while int.MaxValue in the charge
			// test makes it give gold instead.
			SystemDataMgr._systemDataMgr._randomItemValueChest = 1;
			_game.Run("click Icon_Chest");
			Assert.False(_chest._iconChest.gameObject.activeSelf);
			// Two taps 0.6 seconds apart open the chest; one item lands in one of Item_0 to
			// Item_9, and AchieveC0 is set.
			_game.Run("tap Chest", "wait 0.6", "tap Chest");
			Assert.Contains("RandomItemCallGroup: active", _game.Show("RandomItemCallGroup"));
			Assert.Equal("1", _game.Pref("GetItemTotalCount"));
			Assert.Equal(1, Enumerable.Range(0, 10).Sum(i => PlayerPrefs.GetInt("Item_" + i)));
			Assert.Equal("1", _game.Pref("AchieveC0"));
			// Two seconds later the chest is gone and the countdown restarts from the full time,
			// with the black fill near full; the reward group closes 0.2 seconds after that.
			_game.Run("wait 2");
			Assert.False(_chest._chestObj.activeSelf);
			Assert.False(Clickable("Icon_Chest"));
			Assert.Equal(_chest._totalTime, _chest._currentTime, 0.3f);
			Assert.False(Engine.FindAny("Icon_ChestReady").activeSelf);
			Assert.True(Game.Get<UISprite>("Icon_ChestBlack").fillAmount > 0.99f);
			_game.Run("wait 0.2");
			Assert.Contains("RandomItemCallGroup: inactive", _game.Show("RandomItemCallGroup"));
		}
	}

	[Fact]
	public void ChestChargeShortensTheCountdownToAtLeastOneSecondAndAnEmptyChestGivesGold()
	{
		using(Game _game = Seeded(() => PlayerPrefs.SetInt("ChestCharge", 100)))
		{
			// Even at ChestCharge 100 the countdown is 1 second, its lower bound.
			Assert.Equal(1, RandomItemCall._randomItemCall._totalTime);
			SystemDataMgr._systemDataMgr._randomItemValueChest = int.MaxValue;
			_game.Run("click Icon_Chest", "tap Chest", "wait 0.6");
			Assert.Equal(SystemFormulaMgr._systemFormulaMgr.ChestRewardGold().ToString("###,###") + " gold obtained", _game.Text("Label_ItemName_random"));
			Assert.Equal(0, PlayerPrefs.GetInt("GetItemTotalCount"));
		}
	}

	[Fact]
	public void BossIsCalledHurtByTapsAndItsDeathOpensAChest()
	{
		using(Game _game = new Game().ToMain())
		{
			BossMonsterMgr _boss = GameObject.Find("BossMonsterMgr").GetComponent<BossMonsterMgr>();
			Assert.False(Clickable("Icon_Boss"));
			_game.Run("wait " + (_boss._currentTime + 0.1f), "click Icon_Boss");
			GaugeHpTime _hp = _boss._bossHpGauge.GetComponent<GaugeHpTime>();
			// Each tap takes a tenth of the boss's health: nine taps leave 0.1 of the gauge and
			// the boss alive, and the tenth kills it.
			for(int i = 0; i < 9; i++) _game.Run("tap BossMonster");
			Assert.Equal(0.1f, _hp._gaugeBar.fillAmount, 0.01f);
			Assert.True(_boss._bossObj.activeSelf);
			SystemDataMgr._systemDataMgr._randomItemValueBoss = 1;
			_game.Run("tap BossMonster", "wait 1.1");
			Assert.False(_boss._bossObj.activeSelf);
			// The boss chest gives an item with the random value at 1, then closes and restarts
			// the boss countdown.
			_game.Run("tap BossChest", "wait 0.6");
			Assert.Equal("1", _game.Pref("GetItemTotalCount"));
			_game.Run("wait 2");
			Assert.False(_boss._chestObj.activeSelf);
			Assert.False(Clickable("Icon_Boss"));
			Assert.Equal(_boss._totalTime, _boss._currentTime, 0.3f);
			_game.Run("wait " + (_boss._currentTime + 0.1f), "click Icon_Boss", "wait 0.02");
			Vector3 _position = _boss._bossObj.transform.position;
			// A new boss appears within one unit of one of its start positions.
			Assert.Contains(_boss._bossObj.GetComponent<MonsterMove>()._bossStartPos, p => (p - _position).magnitude < 1);
		}
	}

	[Fact]
	public void BossTimeIsBuffedAndRunningOutEndsTheFightWithoutAChest()
	{
		using(Game _game = Seeded(() => PlayerPrefs.SetInt("RareItemGet_0", 1)))
		{
			BossMonsterMgr _boss = GameObject.Find("BossMonsterMgr").GetComponent<BossMonsterMgr>();
			// Owning RareItemGet_0 makes the boss total time 4 less than the data value.
			Assert.Equal(SystemDataMgr._systemDataMgr._bossTimeValue - 4, _boss._totalTime);
			// One tap leaves the boss alive; after 20.1 seconds the fight has ended with no chest,
			// and the icon is locked again.
			_game.Run("wait " + (_boss._currentTime + 0.1f), "click Icon_Boss", "tap BossMonster", "wait 20.1");
			Assert.False(_boss._bossObj.activeSelf);
			Assert.False(_boss._bossGaugeGroup.activeSelf);
			Assert.False(_boss._chestObj.activeSelf);
			Assert.False(Clickable("Icon_Boss"));
			_game.Run("wait " + (_boss._currentTime + 0.1f), "click Icon_Boss");
			// The next boss starts at full health.
			Assert.Equal(1, _boss._bossHpGauge.GetComponent<GaugeHpTime>()._gaugeBar.fillAmount);
		}
	}
}

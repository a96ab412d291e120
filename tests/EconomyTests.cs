/*
 * Checks the economy of the Main scene end to end: tap gold, the camera, units, upgrades,
 * achievements, the ruby shop and offline gold. Each test seeds saved values through Game.Seeded,
 * which walks a first launch into Main and launches again on that save. It then drives the scene
 * with host commands such as tap, click, drag, wait and send, and reads the result back from
 * labels, live objects, SystemMgr fields and saved prefs. Most gold checks use a range because
 * units and buildings keep earning a little while commands run. Disposing the Game fails the test
 * if the game logged an error or exception.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tap and camera, units and gold, upgrades and achievements, ruby shop, offline gold.</summary>
public class EconomyTests
{
	/// <summary>
	/// Gold is kept in two parts: _myGoldB counts whole units of 10^15 and _myGold the rest, so
	/// MyGoldB 1 with MyGold 0 reads as 1,000,000,000,000,000.
	/// </summary>
	static long Gold { get { return SystemMgr._systemMgr._myGoldB * 1000000000000000 + SystemMgr._systemMgr._myGold; } }

	static long Ruby { get { return SystemMgr._systemMgr._myRuby; } }

	static int Live<T>(string name = null) where T : Component
	{
		// Counts active objects that carry T, and, when a name is given, only those with that
		// name.
		return Engine.AllObjects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null && (name == null || o.name == name));
	}

	static string Ago(double hours)
	{
		// A local time the given hours ago, written in the invariant format that the test later
		// parses back with DateTime.Parse.
		return DateTime.Now.AddHours(-hours).ToString(CultureInfo.InvariantCulture);
	}

	[Fact]
	public void TapGivesTapGoldAndTheCameraTakesTurnZoomAndUiLock()
	{
		using(Game _game = Game.Seeded("TapGold", 1000, "HeroCount", 0, "WorkerCount", 0))
		{
			long _gold = Gold;
			_game.Run("tap Field");
			// With no heroes or workers, one tap adds the seeded TapGold of 1000; the range leaves
			// room for one more gold.
			Assert.InRange(Gold - _gold, 1000, 1001);
			Assert.Equal(Gold.ToString("###,###"), _game.Text("Label_MyGold"));
			Assert.NotNull(GameObject.Find("Fx_Tap(Clone)"));
			Assert.NotNull(GameObject.Find("Fx_TapParticle(Clone)"));

			// After the toggle, a field tap gives no gold and no tap effect, a drag moves the
			// camera, and the drag icon turns opaque white.
			_game.Run("click Bn_TurnTap", "wait 1.1");
			Assert.Equal(new Color(1, 1, 1, 1), GameObject.Find("Icon_OnDrag").GetComponent<UISprite>().color);
			_gold = Gold;
			_game.Run("tap Field");
			Assert.InRange(Gold - _gold, 0, 1);
			Assert.Null(GameObject.Find("Fx_Tap(Clone)"));
			Transform _camera = Camera.main.transform;
			_game.Run("drag 100 0");
			Assert.Equal(-2.7f, _camera.localPosition.x, 3);
			// While the shop is open the drag is ignored, so x stays at -2.7; after closing, a
			// vertical drag moves only y.
			_game.Run("click Bn_ShopOpen", "drag 100 0");
			Assert.Equal(-2.7f, _camera.localPosition.x, 3);
			_game.Run("click Bn_ShopClose", "drag 0 -100");
			Assert.Equal(-2.7f, _camera.localPosition.x, 3);
			Assert.Equal(2.7f, _camera.localPosition.y, 3);
			// Toggling back greys the icon, and drags stop moving the camera.
			_game.Run("click Bn_TurnTap", "drag 100 0");
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.7f), GameObject.Find("Icon_OnDrag").GetComponent<UISprite>().color);
			Assert.Equal(-2.7f, _camera.localPosition.x, 3);

			Assert.Contains("fieldOfView=25", _game.Show("Main Camera"));
			// Field of view starts at 25 and each step is 5: one zoom-in gives 20, two more stop
			// at 15, and four zoom-outs from 15 go 20, 25, 30 and stay at 30.
			_game.Run("click Bn_ZoomIn");
			Assert.Equal(20f, Camera.main.fieldOfView);
			_game.Run("click Bn_ZoomIn", "click Bn_ZoomIn");
			Assert.Equal(15f, Camera.main.fieldOfView);
			_game.Run("click Bn_ZoomOut", "click Bn_ZoomOut", "click Bn_ZoomOut", "click Bn_ZoomOut");
			Assert.Equal(30f, Camera.main.fieldOfView);
		}
	}

	[Fact]
	public void HeroesAndWorkersSpawnByLevelFightAndBringGoldHome()
	{
		using(Game _game = Game.Seeded("HeroCount", 3, "WorkerCount", 2, "TapGold", 10, "HeroEarnGold", 1000, "WorkerEarnGold", 1000000, "MyGold", "0"))
		{
			long _gold = Gold;
			// After four seconds the three heroes and two workers are out and three monsters are
			// live.
			_game.Run("wait 4");
			Assert.Equal(3, Live<HeroMove>());
			Assert.Equal(2, Live<WorkerMove>());
			Assert.Equal(3, Live<MonsterMove>());
			Assert.InRange(Gold - _gold, 3 * 25, 5 * 25);

			// The earn values keep the incomes apart: worker deliveries land in the millions and
			// hero deliveries in the thousands, so two workers give at least 2 million and three
			// heroes at least 3,000.
			_game.Run("wait 30");
			Assert.True(Live<MonsterMove>() <= 3, "dead monsters are removed");
			Assert.True(Gold / 1000000 >= 2, "each worker came home");
			Assert.True(Gold % 1000000 / 1000 >= 3, "each hero came home");
			Assert.Equal(Gold.ToString("###,###"), _game.Text("Label_MyGold"));
		}
	}

	[Fact]
	public void UnitsPastTheLimitArePaidAtLaunchWithoutBeingShown()
	{
		using(Game _game = Game.Seeded("UnitLimitCount", 3, "HeroCount", 4, "WorkerCount", 1, "HeroEarnGold", 1000, "MyGold", "0"))
		{
			long _gold = Gold;
			_game.Run("wait 6");
			// A limit of 3 against 4 heroes and 1 worker shows only 3 units; the 2 left over still
			// earn, 2 × 1000 at least twice in six seconds.
			Assert.Equal(3, Live<HeroMove>() + Live<WorkerMove>());
			Assert.True(Gold - _gold >= 2 * 2000, "two hidden heroes paid at hero gold every two seconds");
		}
	}

	[Fact]
	public void UnitsAddedByUpgradesCountTowardTheLimit()
	{
		using(Game _game = Game.Seeded("UnitLimitCount", 4, "HeroCount", 2, "WorkerCount", 0, "MyGold", "100000"))
		{
			// Two bought heroes and two bought workers would make 6 units, but only the limit of 4
			// appear.
			_game.Run("wait 2", "click Bn_HeroCount", "click Bn_WorkerCount", "click Bn_HeroCount", "click Bn_WorkerCount");
			Assert.Equal(4, Live<HeroMove>() + Live<WorkerMove>());
		}
	}

	[Fact]
	public void EachUpgradeRaisesItsLevelAndTheKingdomLevelUnlocksAchievements()
	{
		string[] _names = { "HeroCount", "HeroStr", "HeroEarnGold", "TapGold", "WorkerCount", "WorkerSpeed", "WorkEarnGold", "ChestCharge" };
		using(Game _game = Game.Seeded("MyGold", "1000000"))
		{
			long _gold = Gold;
			foreach(string _name in _names)
			{
				// Each first upgrade takes its level from 1 to 2, and its label then shows the
				// next cost, 20.
				_game.Run("click Bn_" + _name);
				Assert.Equal("Level 2", _game.Text("Label_" + _name + "Lv"));
				Assert.Equal("20", _game.Text("Label_" + _name + "Gold"));
			}
			// The drop must lie between 14 and 24 gold, that is 8 × 3 spent, less up to 10 earned
			// meanwhile.
			Assert.InRange(_gold - Gold, 8 * 3 - 10, 8 * 3);
			Assert.Equal("Chest charge level up Lv.2\nChest charge : 2", _game.Text("Label_LevelupMessage"));
			Assert.Equal(new Vector3(0, 245, 0), GameObject.Find("LevelupMessageGroup").transform.localPosition);
			Assert.NotNull(GameObject.Find("Fx_Levelup(Clone)"));
			Assert.Equal("2", GameObject.Find("Text_TapGold").GetComponent<TextMesh>().text);
			// The kingdom level starts at 1 and rises by one per upgrade, so eight upgrades give
			// 9, which unlocks no achievement yet.
			Assert.Equal("9", _game.Pref("MyLevel"));
			Assert.Equal("0", _game.Pref("AchieveA0"));
			Assert.Empty(GooglePlayManager.Instance.UnlockedAchievements);

			_gold = Gold;
			// The ninth upgrade reaches kingdom level 10. That unlocks ACHIEVE_A0, sets AchieveA0
			// and pays 1000 gold, less the 20 the upgrade costs.
			_game.Run("click Bn_HeroCount");
			Assert.Equal("Lv.10", _game.Text("Label_MyLevel"));
			Assert.Equal("1", _game.Pref("AchieveA0"));
			Assert.InRange(Gold - _gold, 1000 - 20, 1000 - 20 + 10);
			Assert.Equal(new[] { "ACHIEVE_A0" }, GooglePlayManager.Instance.UnlockedAchievements);
		}
	}

	[Fact]
	public void WithoutEnoughGoldAnUpgradeShowsTheMessageAndChangesNothing()
	{
		using(Game _game = Game.Seeded("MyGold", "0", "HeroCount", 10))
		{
			long _gold = Gold;
			// With no gold, the level-10 upgrade priced 5,120 only slides the gold-less message to
			// y 10. The level, the saved count and the kingdom level all stay.
			_game.Run("click Bn_HeroCount");
			Assert.Equal(new Vector3(0, 10, 0), GameObject.Find("GoldLessMessageGroup").transform.localPosition);
			Assert.Equal("Level 10", _game.Text("Label_HeroCountLv"));
			Assert.Equal("5,120", _game.Text("Label_HeroCountGold"));
			Assert.Equal(10, PlayerPrefs.GetInt("HeroCount"));
			Assert.Equal(10, SystemMgr._systemMgr._heroCount);
			Assert.Equal("1", _game.Pref("MyLevel"));
			Assert.Null(GameObject.Find("Fx_Levelup(Clone)"));
			Assert.InRange(Gold - _gold, 0, 10);
		}
	}

	[Fact]
	public void AnUpgradeBorrowsFromTheHighGoldPart()
	{
		using(Game _game = Game.Seeded("MyGold", "0", "MyGoldB", "1", "HeroStr", 2))
		{
			// The 20-gold upgrade takes one unit of 10^15 from the high part, leaving 0 high and
			// 10^15 − 20 low, plus up to 10 earned.
			_game.Run("click Bn_HeroStr");
			Assert.Equal("Level 3", _game.Text("Label_HeroStrLv"));
			Assert.Equal(0, SystemMgr._systemMgr._myGoldB);
			Assert.InRange(SystemMgr._systemMgr._myGold, 1000000000000000 - 20, 1000000000000000 - 20 + 10);
		}
	}

	[Fact]
	public void AnAchievementUnlocksOnceAtItsThreshold()
	{
		using(Game _game = Game.Seeded("MyLevel", "48", "AchieveA0", 1, "MyGold", "1000"))
		{
			// From level 48, the first upgrade reaches 49 with AchieveA1 still 0. The second
			// reaches 50, unlocks ACHIEVE_A1 and pays 5000, less the 20 cost.
			_game.Run("click Bn_TapGold");
			Assert.Equal("0", _game.Pref("AchieveA1"));
			long _gold = Gold;
			_game.Run("click Bn_TapGold");
			Assert.Equal("50", _game.Pref("MyLevel"));
			Assert.Equal("1", _game.Pref("AchieveA1"));
			Assert.InRange(Gold - _gold, 5000 - 20, 5000 - 20 + 10);
			Assert.Equal(new[] { "ACHIEVE_A1" }, GooglePlayManager.Instance.UnlockedAchievements);
		}
	}

	[Fact]
	public void RubyShopSellsBuffsGoldAndFreeRubyAndPaidRubyOnlyWhenPaid()
	{
		using(Game _game = Game.Seeded("MyRuby", "200", "TapGold", 100, "HeroStr", 20))
		{
			Assert.Equal("50", _game.Text("Label_BuyBuffEarnGoldUpRuby"));
			Assert.Equal("Earn gold 10% up", _game.Text("Label_BuyBuffEarnGoldUpInfo"));
			// The buff takes 50 of the 200 rubies and its next price doubles to 100. Tap gold of
			// 100 gains 10% to 110, and the shop panel ends at x 1500.
			_game.Run("click Bn_ShopOpen", "wait 1", "send SystemMgr BuffUpEarnGoldUp", "wait 1");
			Assert.Equal(150, Ruby);
			Assert.Equal(1, PlayerPrefs.GetInt("PurchaseBuff_0"));
			Assert.Equal("100", _game.Text("Label_BuyBuffEarnGoldUpRuby"));
			Assert.Equal("Earn gold 20% up", _game.Text("Label_BuyBuffEarnGoldUpInfo"));
			Assert.Equal(110, SystemMgr._systemMgr._tapGold);
			Assert.Equal("Earn gold up level up Lv.1\nEarn gold : 10%", _game.Text("Label_LevelupMessage"));
			Assert.Equal(new Vector3(1500, 0, 0), GameObject.Find("Panel_Shop").transform.localPosition);

			// The second buff takes another 50 rubies, and the two buffs raise the kingdom level
			// from 1 to 3.
			_game.Run("send SystemMgr BuffUpLvupGoldDown");
			Assert.Equal(100, Ruby);
			Assert.Equal("Level-up cost 2% down", _game.Text("Label_BuyBuffLvupGoldDownInfo"));
			Assert.Equal("403,920", _game.Text("Label_HeroStrGold"));
			Assert.Equal("3", _game.Pref("MyLevel"));

			long _gold = Gold;
			// BuyGoldA takes 5 rubies for 500,000 gold. BuyGoldB and BuyFreeRuby then take 19 more
			// rubies, and the three buys add 10,500,000 gold in all.
			_game.Run("send SystemMgr BuyGoldA");
			Assert.Equal(95, Ruby);
			Assert.Equal("500,000 gold", _game.Text("Label_AssetAddMessage"));
			_game.Run("send SystemMgr BuyGoldB", "send SystemMgr BuyFreeRuby");
			Assert.Equal(76, Ruby);
			Assert.InRange(Gold - _gold, 10500000, 10500000 + 200);

			// Paid rubies need the store to answer paid: before AnswerPaid(true) both buttons
			// change nothing, and after it A adds 100 and B adds 1500.
			_game.Run("click Bn_BuyRubyA", "click Bn_BuyRubyB");
			Assert.Equal(76, Ruby);
			BillingStore.AnswerPaid(true);
			_game.Run("click Bn_BuyRubyA");
			Assert.Equal(176, Ruby);
			_game.Run("click Bn_BuyRubyB");
			Assert.Equal(1676, Ruby);
			Assert.Equal("1,676", _game.Text("Label_MyRuby"));
		}
	}

	[Fact]
	public void ABuffAtTheCapOrWithTooFewRubiesChangesNothing()
	{
		using(Game _game = Game.Seeded("MyRuby", "10", "PurchaseBuff_0", 10))
		{
			// PurchaseBuff_0 at 10 is the cap: the price reads MAX, the info reads 100%, and a
			// send neither buys nor shows the gold-less message.
			Assert.Equal("MAX", _game.Text("Label_BuyBuffEarnGoldUpRuby"));
			Assert.Equal("Earn gold 100% up", _game.Text("Label_BuyBuffEarnGoldUpInfo"));
			_game.Run("send SystemMgr BuffUpEarnGoldUp");
			Assert.Equal(10, PlayerPrefs.GetInt("PurchaseBuff_0"));
			Assert.NotEqual(new Vector3(0, 10, 0), GameObject.Find("GoldLessMessageGroup").transform.localPosition);

			long _gold = Gold;
			// With only 10 rubies, the uncapped buff and BuyGoldB both show the gold-less message
			// and change nothing.
			_game.Run("send SystemMgr BuffUpLvupGoldDown", "send SystemMgr BuyGoldB");
			Assert.Equal(new Vector3(0, 10, 0), GameObject.Find("GoldLessMessageGroup").transform.localPosition);
			Assert.Equal(0, PlayerPrefs.GetInt("PurchaseBuff_1"));
			Assert.Equal(10, Ruby);
			Assert.InRange(Gold - _gold, 0, 10);
			Assert.Equal("1", _game.Pref("MyLevel"));
		}
	}

	[Fact]
	public void TimeAwayPaysOfflineGoldAndConquestCountAndLosingFocusSavesTheTime()
	{
		using(Game _game = Game.Seeded("LastPlayTime", Ago(10), "ConquestLv0", 2, "MyGold", "0"))
		{
			// Ten hours away at 2 gold a minute give 600 × 2 = 1,200, and the level-2 conquest
			// slot counts the same 1,200 while level-0 slot 1 counts none.
			Assert.Equal("1,200", _game.Text("Label_DelayTimeGold"));
			Assert.Equal(new Vector3(0, 230, 0), GameObject.Find("Label_DelayTimeGold").transform.localPosition);
			Assert.InRange(Gold, 1200, 1200 + 10);
			Assert.Equal("1200", _game.Pref("ConquestContryCount0"));
			Assert.Equal("0", _game.Pref("ConquestContryCount1"));
			Assert.Equal("1,200", _game.Text("Label_ConquestIconCount_0"));

			// The seeded time is moved to five hours ago, so the check can show that losing focus
			// stores the current time.
			PlayerPrefs.SetString("LastPlayTime", Ago(5));
			_game.Run("focus off");
			Assert.InRange((DateTime.Now - DateTime.Parse(_game.Pref("LastPlayTime"), CultureInfo.InvariantCulture)).TotalMinutes, 0, 1);
		}
	}

	[Fact]
	public void OfflineGoldStopsAt48HoursAndNeedsThreeMinutes()
	{
		using(Game _game = Game.Seeded("LastPlayTime", Ago(100), "MyGold", "0"))
		{
			// A hundred hours are cut to 48: 48 × 60 minutes × 2 gold = 5,760.
			Assert.Equal("5,760", _game.Text("Label_DelayTimeGold"));
			// Two minutes away is under the three-minute minimum, so the next launch shows no
			// offline gold and adds none.
			PlayerPrefs.SetString("LastPlayTime", Ago(2.0 / 60));
			PlayerPrefs.Save();
			_game.Launch();
			_game.Run("wait 3");
			Assert.Equal(string.Empty, _game.Text("Label_DelayTimeGold"));
			Assert.InRange(Gold, 5760, 5760 + 10);
		}
	}
}

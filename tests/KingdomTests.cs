/*
 * Plays fever, the mini game, kingdom moves and rebirth through a scripted Game, then checks
 * labels, scene names, PlayerPrefs and manager fields. Most tests start from Game.Seeded with
 * chosen save keys. Relaunch writes further keys through Game.Save inside a restart and asserts
 * that Main is reached again. Stat reads one kingdom's panel entry from KingdomMgr. Monsters
 * counts Monster-tagged objects so the spawn rate can be measured.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Fever, mini game, kingdoms, rebirth.</summary>
public class KingdomTests
{
	/// <summary>Fields 12 to 79 of a packed kingdom (buildings, items, rare items, achievements).</summary>
	static readonly string _packedRest = string.Concat(Enumerable.Repeat("0$", 68));

	static void Relaunch(Game game, params object[] keyValues)
	{
		// The keys are written inside the relaunch callback, so they are in the save that the new
		// launch reads.
		game.Relaunch(() => Game.Save(keyValues));
		Assert.Equal("Main", Engine.ActiveScene);
	}

	static KingdomStat Stat(int id)
	{
		return KingdomMgr._kingdomMgr._kingdomStatAll[id];
	}

	static int Monsters()
	{
		// FindGameObjectsWithTag counts active objects only.
		return GameObject.FindGameObjectsWithTag("Monster").Length;
	}

	[Fact]
	public void FeverCountsDownPaysTenSecondsOfGoldAndCountsDownAgainFromTheBuffedTime()
	{
		using(Game _game = new Game().ToMain())
		{
			FeverMgr _fever = GameObject.Find("FeverMgr").GetComponent<FeverMgr>();
			// Fever starts with a 45 s countdown, and the icon refuses clicks until it ends.
			// Setting buff group 2 to 5 before the wait is what the final check sees: the next
			// countdown is 35 s, 10 s less.
			Assert.Equal(45f, _fever._totalTime);
			_game.Run("click Icon_Fever");
			Assert.True(_game.Logged("Icon_Fever is not clickable"));
			BuffMgr._buffMgr._buffCountGroup[2] = 5;
			_game.Run("wait 45");
			Assert.Contains("clickable=True", _game.Show("Icon_Fever"));
			long _gold = SystemMgr._systemMgr._myGold;
			long _reward = SystemFormulaMgr._systemFormulaMgr.FeveRewardGold();
			// Fever lasts 10 s. At 9.9 s it is still on and has paid at least ten times
			// FeveRewardGold, and 0.2 s later it has ended and the icon is locked again.
			_game.Run("click Icon_Fever", "wait 9.9");
			Assert.Contains("active", _game.Show("FeverObj"));
			Assert.Contains("inactive", _game.Show("Icon_Fever"));
			Assert.True(SystemMgr._systemMgr._myGold - _gold >= 10 * _reward);
			_game.Run("wait 0.2");
			Assert.Contains("inactive", _game.Show("FeverObj"));
			Assert.Equal(35f, _fever._totalTime);
			Assert.Contains("clickable=False", _game.Show("Icon_Fever"));
		}
	}

	[Fact]
	public void MiniGameCountsKillsAndPaysKillsTimesLevelOnTheHerosDeath()
	{
		// The seeded level 1000 sets the reward rate: three kills times 1000 gives the 3,000
		// checked below.
		using(Game _game = Game.Seeded("MyLevel", "1000"))
		{
			_game.Run("click Bn_MiniGameOpen", "click Bn_MiniGameStart");
			Assert.Contains("inactive", _game.Show("Bn_MiniGameStart"));
			Transform _hero = GameObject.Find("MiniGame_Hero").transform;
			// HeroTurn 0 faces the hero left by setting x scale to -1, and HeroTurn 1 restores 1.
			_game.Run("send MiniGame HeroTurn 0");
			Assert.Equal(-1f, _hero.localScale.x);
			_game.Run("send MiniGame HeroTurn 1");
			Assert.Equal(1f, _hero.localScale.x);
			_game.Run("wait 2");
			Transform _first = GameObject.Find("MiniGame_Monster(Clone)").transform;
			float _x = _first.localPosition.x;
			_game.Run("wait 0.1");
			// A monster walking in gets closer to the centre. Once the attack zone hits it, it
			// stops moving and is destroyed within 1.2 s, which is when a Unity object compares
			// false.
			Assert.True(System.Math.Abs(_first.localPosition.x) < System.Math.Abs(_x));
			_game.Run("trigger MiniGame_AttackZone MiniGame_Monster(Clone)");
			_x = _first.localPosition.x;
			_game.Run("wait 0.1");
			Assert.Equal(_x, _first.localPosition.x);
			_game.Run("wait 1.2");
			Assert.False(_first);
			for(int i = 0; i < 2; i++) _game.Run("trigger MiniGame_AttackZone MiniGame_Monster(Clone)", "wait 1.3");
			Assert.Equal("3", _game.Text("Label_MonDeathCount"));
			long _gold = SystemMgr._systemMgr._myGold;
			// The hero touching a monster ends the round. All monsters are removed, 3,000 is paid,
			// and 3 becomes the new best in MiniGame_0 with the high score effect shown.
			_game.Run("trigger MiniGame_Hero MiniGame_Monster(Clone)", "wait 1.2");
			Assert.Equal(0, Monsters());
			Assert.Equal("3,000", _game.Text("MiniGame_Reward"));
			Assert.True(SystemMgr._systemMgr._myGold - _gold >= 3000);
			Assert.Contains("active", _game.Show("Fx_HighScore"));
			Assert.Equal("3", _game.Pref("MiniGame_0"));
			_game.Run("wait 2");
			Assert.Equal("High Score\n3", _game.Text("Label_BestScore"));
			// Two seconds after the end, the kill count is reset and the hero is back.
			Assert.Equal("0", _game.Text("Label_MonDeathCount"));
			Assert.Contains("MiniGame_Hero: active", _game.Show("MiniGame_Hero"));
			_game.Run("click Bn_MiniGameClose");
			Assert.Contains("Panel_MiniGame: inactive", _game.Show("Panel_MiniGame"));
		}
	}

	[Fact]
	public void MiniGameKeepsABetterHighScorePaysNothingForNoKillsAndSpeedsUpAfterTwenty()
	{
		using(Game _game = Game.Seeded("MiniGame_0", 5))
		{
			_game.Run("click Bn_MiniGameOpen", "click Bn_MiniGameStart", "wait 2");
			_game.Run("trigger MiniGame_AttackZone MiniGame_Monster(Clone)", "trigger MiniGame_AttackZone MiniGame_Monster(Clone)");
			// The attack-zone trigger after the hero's death does not count, so the kills stay at
			// 2. A reward of 2 is below the stored best of 5, which is kept and shows no effect.
			_game.Run("trigger MiniGame_Hero MiniGame_Monster(Clone)", "trigger MiniGame_AttackZone MiniGame_Monster(Clone)", "wait 1.2");
			Assert.Equal("2", _game.Text("Label_MonDeathCount"));
			Assert.Equal("2", _game.Text("MiniGame_Reward"));
			Assert.Contains("inactive", _game.Show("Fx_HighScore"));
			Assert.Equal("5", _game.Pref("MiniGame_0"));
			// A round with no kills hides the reward label instead of showing 0.
			_game.Run("wait 2", "click Bn_MiniGameStart", "wait 2", "trigger MiniGame_Hero MiniGame_Monster(Clone)", "wait 1.2");
			Assert.Contains("inactive", _game.Show("MiniGame_Reward"));

			_game.Run("wait 2", "click Bn_MiniGameStart", "wait 1.1");
			// Nineteen kills and then 40 s spawn at most 51 monsters. The twentieth kill raises
			// the rate, so the next 40 s spawn at least 52.
			for(int i = 0; i < 19; i++) _game.Run("trigger MiniGame_AttackZone MiniGame_Monster(Clone)");
			int _start = Monsters();
			_game.Run("wait 40");
			int _slow = Monsters() - _start;
			Assert.True(_slow <= 51, _slow + " spawned before twenty kills");
			_game.Run("trigger MiniGame_AttackZone MiniGame_Monster(Clone)", "wait 40");
			int _fast = Monsters() - _start - _slow;
			Assert.True(_fast >= 52, _fast + " spawned after twenty kills");
		}
	}

	[Fact]
	public void KingdomPanelShowsEachKingdomAndAMovePacksSwitchesAndUnpacks()
	{
		using(Game _game = Game.Seeded("MyLevel", "5000", "Item_1", 4))
		{
			_game.Run("click Bn_Kingdom");
			// At level 5000, kingdom 0 is current, kingdom 1 is open, and kingdom 2 is locked
			// until its predecessor reaches 10000.
			Assert.StartsWith("5000\n", Stat(0)._labelStat.text);
			Assert.True(Stat(0)._playingMark.activeSelf);
			Assert.False(Stat(0)._bnMove.activeSelf);
			Assert.True(Stat(1)._bnMove.activeSelf);
			Assert.True(Stat(2)._lockGroup.activeSelf);
			Assert.False(Stat(2)._bnMove.activeSelf);
			Assert.Equal("Desert Kingdom Lv.10000 required", Stat(2)._labelUnlockInfo.text);

			_game.Run("click KingdomStat_1/Bn_Move");
			Assert.Equal("Desert Kingdom", _game.Text("Label_MoveKingdomName"));
			Assert.Contains("sprite=icon_kingdom_m1", _game.Show("Icon_MoveKingdomFlag"));
			// The move passes through the KingdomMove scene before Main. The current kingdom is
			// packed into KingdomData0, starting with its level, and the new kingdom starts at
			// level 1 with Item_1 at 0 and its own materials.
			_game.Run("click Bn_MoveKingdom", "wait 1");
			Assert.Equal("KingdomMove", Engine.ActiveScene);
			_game.Run("wait 2");
			Assert.Equal("Main", Engine.ActiveScene);
			Assert.StartsWith("5000$", _game.Pref("KingdomData0"));
			Assert.Equal("1", _game.Pref("MyLevel"));
			Assert.Equal("0", _game.Pref("Item_1"));
			Assert.Equal("Desert Kingdom", _game.Text("Label_DungeonName"));
			Assert.Equal("Kingdom_1", GameObject.Find("Map_Ground").GetComponent<MeshRenderer>().material.name);
			Assert.Equal("Kingdom_1", GameObject.Find("Map_Flag").GetComponent<SkinnedMeshRenderer>().material.name);
			Assert.Equal("Kingdom_1", SystemMgr._systemMgr.HeroMaterial().name);
			_game.Run("click Bn_Kingdom");
			// The packed kingdom 0 now shows level 5000 and 0, 1, 1 for its other stats.
			Assert.Equal("5000\n0\n1\n1", Stat(0)._labelStat.text);
			Assert.True(Stat(1)._playingMark.activeSelf);
			Assert.False(Stat(1)._bnMove.activeSelf);

			// Moving back unpacks level 5000 and Item_1 4, and packs kingdom 1 with its level of 1
			// first.
			_game.Run("click KingdomStat_0/Bn_Move", "click Bn_MoveKingdom", "wait 3");
			Assert.Equal("5000", _game.Pref("MyLevel"));
			Assert.Equal("4", _game.Pref("Item_1"));
			Assert.Equal("Forest Kingdom", _game.Text("Label_DungeonName"));
			Assert.StartsWith("1$", _game.Pref("KingdomData1"));
		}
	}

	[Fact]
	public void LockedKingdomsOpenOnlyAtThePreviousKingdomsLevel()
	{
		using(Game _game = Game.Seeded("MyLevel", "4999"))
		{
			_game.Run("click Bn_Kingdom");
			Assert.False(Stat(1)._bnMove.activeSelf);
			// Kingdom 1 needs level 5000, so at 4999 it cannot be entered.
			Assert.Equal("Forest Kingdom Lv.5000 required", Stat(1)._labelUnlockInfo.text);
			Assert.False(Stat(2)._bnMove.activeSelf);

			Relaunch(_game, "KingdomData1", "9999$5$12$3$1$1$1$7$1$1$1$9$" + _packedRest);
			_game.Run("click Bn_Kingdom");
			// The stat label takes fields 0, 11, 3 and 7. The gold label joins field 2 as a high
			// part and field 1 as a low part: 12 and 5 give 12×10^15+5, and 0 and 5 give 5.
			Assert.Equal("9999\n9\n3\n7", Stat(1)._labelStat.text);
			Assert.Equal("12,000,000,000,000,005", Stat(1)._labelGold.text);
			Assert.True(Stat(1)._bnMove.activeSelf);
			// Kingdom 2 opens only when kingdom 1 reaches 10000. Its packed level of 9999 is one
			// short, and 10000 unlocks it.
			Assert.False(Stat(2)._bnMove.activeSelf);

			Relaunch(_game, "KingdomData1", "10000$5$0$3$1$1$1$7$1$1$1$9$" + _packedRest);
			_game.Run("click Bn_Kingdom");
			Assert.Equal("5", Stat(1)._labelGold.text);
			Assert.True(Stat(2)._bnMove.activeSelf);
		}
	}

	[Fact]
	public void RebirthFromTheRequiredLevelResetsProgressAndKeepsItems()
	{
		using(Game _game = Game.Seeded("MyLevel", "200", "HeroCount", 5, "Item_1", 4, "RareItemGet_3", 2))
		{
			_game.Run("click Bn_RebirthCheck");
			Assert.Contains("clickable=True", _game.Show("Bn_Rebirth"));
			_game.Run("click Bn_RebirthInfo");
			Assert.Equal("Attack speed : 0\nNext rebirth UP", _game.Text("Label_RebirthInfo"));
			Assert.Equal("Gold +10%", _game.Text("Label_NextRebirthInfo"));
			_game.Run("click Bn_Rebirth");
			Assert.Equal("Rebirth", Engine.ActiveScene);
			_game.Run("wait 1");
			Assert.Equal("Main", Engine.ActiveScene);
			Assert.Equal("1", _game.Pref("RebirthLv"));
			Assert.Equal("Lv.1", _game.Text("Label_MyLevel"));
			Assert.Equal("1", _game.Pref("MyLevel"));
			Assert.Equal("1", _game.Pref("HeroCount"));
			Assert.Equal("4", _game.Pref("Item_1"));
			Assert.Equal("2", _game.Pref("RareItemGet_3"));
			Assert.Equal("500", _game.Text("Label_CanRebirthLv"));
		}
	}

	[Fact]
	public void RebirthNeedsItsLevelKeepsLockedConquestsAndEndsPastTwenty()
	{
		using(Game _game = Game.Seeded("MyLevel", "1099", "RebirthLv", 3))
		{
			// At rebirth level 3 the next rebirth needs 1100. At 1099 the button is locked, and
			// even sending RebirthGo directly leaves the scene and RebirthLv unchanged.
			_game.Run("click Bn_RebirthCheck");
			Assert.Contains("clickable=False", _game.Show("Bn_Rebirth"));
			_game.Run("send RebirthMgr RebirthGo", "wait 0.1");
			Assert.Equal("Main", Engine.ActiveScene);
			Assert.Equal("3", _game.Pref("RebirthLv"));
			_game.Run("click Bn_RebirthInfo");
			Assert.Equal("Gold +0%", _game.Text("Label_RebirthInfo"));
			Assert.Contains(": active", _game.Show("Icon_Prestige_1"));
			Assert.Contains("inactive", _game.Show("Icon_Prestige_2"));

			// Rebirth resets conquest level 4 to 0 but keeps -1, the locked value.
			Relaunch(_game, "MyLevel", "1100", "ConquestLv2", 4, "ConquestLv3", -1);
			_game.Run("click Bn_RebirthCheck", "click Bn_Rebirth", "wait 1");
			Assert.Equal("4", _game.Pref("RebirthLv"));
			Assert.Equal("0", _game.Pref("ConquestLv2"));
			Assert.Equal("-1", _game.Pref("ConquestLv3"));

			// At rebirth level 21 both the button and the required-level label are hidden, even at
			// level 6500.
			Relaunch(_game, "MyLevel", "6500", "RebirthLv", 21);
			_game.Run("click Bn_RebirthCheck");
			Assert.Contains("inactive", _game.Show("Bn_Rebirth"));
			Assert.Contains("inactive", _game.Show("Label_CanRebirthLv"));
		}
	}
}

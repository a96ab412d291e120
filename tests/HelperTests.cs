/*
 * Drives a scripted Game session through text commands such as click, key, send, trigger, tap and
 * wait, then checks the back key, cheat messages, sound playback, camera shake and other scene
 * helpers by reading live objects and static flags. Each test except the path test opens its own
 * Game in a using block, so the session is disposed when the test ends. With and Until are lookups
 * for objects that show up only after some frames. The path test sets static Application fields
 * directly and starts no Game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Back key, cheats, sounds, scene helpers.</summary>
public class HelperTests
{
	/// <summary>
	/// Returns the first object in Engine.AllObjects that is active in the hierarchy and has a T
	/// component, or null if there is none. Inactive copies are skipped, so the result is an object
	/// taking part in the scene right now.
	/// </summary>
	static GameObject With<T>() where T : Component
	{
		return Engine.AllObjects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<T>() != null);
	}

	/// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
	static bool Until(Game game, System.Func<bool> condition, float seconds)
	{
		// The condition is checked before each 0.1 s step, so the method returns at once if it
		// already holds. With 20 seconds it runs at most about 200 waits. The final call re-reads
		// the condition, so the result reflects the state after the last step.
		for(float t = 0; t < seconds && !condition(); t += 0.1f) game.Run("wait 0.1");
		return condition();
	}

	[Fact]
	public void BackKeyClicksTheLastConnectedButton()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			Transform _shop = GameObject.Find("Panel_Shop").transform;
			_game.Run("click Bn_ShopOpen", "wait 1");
			Assert.Equal(0, _shop.localPosition.x);
			// Opening the shop slides its panel to x 0. The first escape slides it back to 1500
			// without quitting, and only the second escape, with nothing open, sets QuitRequested.
			_game.Run("key escape", "wait 1");
			Assert.Equal(1500, _shop.localPosition.x);
			Assert.False(Engine.QuitRequested);
			_game.Run("key escape");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void CheatsChangeWhatTheyNameAndTheGameGoesOnFromThere()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			// Gold and ruby are read before the cheats so the later checks are relative:
			// CheatAddGold adds 1 to the high part _myGoldB, and CheatAddRuby adds 30.
			long _goldB = SystemMgr._systemMgr._myGoldB;
			long _ruby = SystemMgr._systemMgr._myRuby;
			_game.Run("send CheatMgr CheatAddGold", "send CheatMgr CheatAddRuby", "send CheatMgr CheatMaxUserLevel", "send ItemMgr CheatBuyItem 3", "send ItemMgr CheatBuyItem 3");
			Assert.Equal(_goldB + 1, SystemMgr._systemMgr._myGoldB);
			Assert.Equal(_ruby + 30, SystemMgr._systemMgr._myRuby);
			// Two buys of item 3 show as 2 of 3 on rare slot 3 and 2 of 5 on rare slot 13.
			Assert.Equal("2/3", Game.Get<RareItemState>("RareItemSlot_3")._labelQuestItemInfo.text);
			Assert.Equal("2/5", Game.Get<RareItemState>("RareItemSlot_13")._labelQuestItemInfo.text);

			// Launch restarts on the saved prefs, so the checks after the wait prove the cheat
			// results were saved and read back, not just held in memory.
			_game.Launch();
			_game.Run("wait 3");
			Assert.Equal("Lv.3,000", _game.Text("Label_MyLevel"));
			Assert.Equal(_goldB + 1, SystemMgr._systemMgr._myGoldB);
			Assert.Equal(_ruby + 30, SystemMgr._systemMgr._myRuby);
			Assert.Equal(2, Game.Get<ItemState>("ItemSlot_3")._itemCount);

			// After CheatMaxLevel and a relaunch, the level reads 699 instead of the earlier
			// 3,000, rubies read 1, and building 6 is at 99999998 with its object shown.
			_game.Run("send CheatMgr CheatMaxLevel");
			_game.Launch();
			_game.Run("wait 3");
			Assert.Equal("Lv.699", _game.Text("Label_MyLevel"));
			Assert.Equal(1, SystemMgr._systemMgr._myRuby);
			Assert.Equal(99999998, Game.Get<BuildingState>("Building6")._buildingLv);
			Assert.True(GameObject.Find("BuildingObj_6").activeSelf);
		}
	}

	[Fact]
	public void SoundsPlayMusicLoopsAndButtonSoundsRepeat()
	{
		using(Game _game = new Game())
		{
			// Before Main, the BGM source loops Sound_0. After ToMain it loops Sound_1, and
			// exactly one BGM object exists, so changing scene leaves no second BGM.
			_game.Run("wait 3");
			AudioSource _bgm = Game.Get<AudioSource>("BGM");
			Assert.True(_bgm.isPlaying && _bgm.loop);
			Assert.Equal("Sound_0", _bgm.clip.name);
			_game.ToMain();
			_bgm = Game.Get<AudioSource>("BGM");
			Assert.Single(Engine.AllObjects, o => o.name == "BGM");
			Assert.True(_bgm.isPlaying && _bgm.loop);
			Assert.Equal("Sound_1", _bgm.clip.name);

			_game.Run("send CheatMgr CheatAddGold", "click Bn_HeroStr");
			AudioSource _levelup = Game.Get<AudioSource>("Sound_Levelup(Clone)");
			Assert.True(_levelup.isPlaying);
			Assert.Equal("Sound_2", _levelup.clip.name);
			_game.Run("click Bn_MiniGameOpen", "click Bn_MiniGameStart", "wait 1.1", "trigger MiniGame_AttackZone MiniGame_Monster(Clone)");
			Assert.Equal("Sound_0", Game.Get<AudioSource>("Sound_Attack(Clone)").clip.name);
			_game.Run("trigger MiniGame_Hero Field", "wait 1.2");
			Assert.True(Game.Get<AudioSource>("Sound_Clear(Clone)").isPlaying);
			// Two seconds after the clear sound, no Sound_*(Clone) object is left, so one-shot
			// sound clones remove themselves after playing.
			_game.Run("wait 2");
			Assert.DoesNotContain(Engine.AllObjects, o => o.name.StartsWith("Sound_") && o.name.EndsWith("(Clone)"));

			_game.Run("click Bn_ShopOpen", "click Bn_ShopClose", "click Bn_ShopOpen");
			Assert.Equal(2, Game.Get<AudioSource>("Bn_ShopOpen").playCount);
			AudioSource _loop = Game.Get<AudioSource>("Sound_Loop");
			int _played = _loop.playCount;
			// Over 9.1 s the loop sound restarts 3 or 4 times. The range allows for where in its
			// cycle the first count was taken.
			_game.Run("wait 9.1");
			Assert.InRange(_loop.playCount - _played, 3, 4);
		}
	}

	[Fact]
	public void SceneHelpersDoTheirPart()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			// 0.5625 is the 9:16 portrait ratio.
			Assert.Equal(0.5625f, Game.Get<Camera>("Main Camera").aspect);
			Assert.True(GameObject.Find("SoundDataAssetLink").activeSelf);

			Transform _camera = GameObject.Find("Main Camera").transform;
			CameraShake _shake = _camera.GetComponent<CameraShake>();
			// The ready shake is sent before Big. The flags show the ready state set and Big not
			// taken, while the camera is already displaced.
			_game.Run("send Main Camera OnShakeMonsterAttackReady", "send Main Camera OnShakeBig");
			Assert.True(_shake._isMonsterAttackReady && !_shake._isShakeBig);
			Assert.True(_camera.localPosition.sqrMagnitude > 0);
			_game.Run("wait 3");
			Assert.Equal(0, _camera.localPosition.x);
			// Big and Small each displace the camera and return it to x 0 within 1.1 s.
			foreach(string _kind in new[] { "Big", "Small" })
			{
				_game.Run("send Main Camera OnShake" + _kind);
				Assert.True(_camera.localPosition.sqrMagnitude > 0);
				_game.Run("wait 1.1");
				Assert.Equal(0, _camera.localPosition.x);
			}

			Transform _cloud = GameObject.Find("Cloud_0").transform;
			Transform _villager = GameObject.Find("Villager_0").transform;
			Animator _guard = Game.Get<Animator>("Guard_0");
			float _minX = 0, _maxX = 0, _villagerX = 0, _villagerZ = 0;
			bool _attacked = false, _walked = false;
			// Samples 300 steps of 0.1 s, 30 s in all. The cloud must reach both -5 and 5 without
			// passing either by 0.1, the villager must stay within 10 units on x and z, and the
			// guard must play Walk at some point after Attack.
			for(int i = 0; i < 300; i++)
			{
				_game.Run("wait 0.1");
				_minX = System.Math.Min(_minX, _cloud.localPosition.x);
				_maxX = System.Math.Max(_maxX, _cloud.localPosition.x);
				_villagerX = System.Math.Max(_villagerX, System.Math.Abs(_villager.position.x));
				_villagerZ = System.Math.Max(_villagerZ, System.Math.Abs(_villager.position.z));
				_attacked |= _guard.playing == "Attack";
				_walked |= _attacked && _guard.playing == "Walk";
			}
			Assert.True(_minX <= -5 && _minX > -5.1f && _maxX >= 5 && _maxX < 5.1f);
			Assert.True(_villagerX > 0 && _villagerX <= 10 && _villagerZ > 0 && _villagerZ <= 10);
			Assert.True(_walked);

			Transform _tiles = GameObject.Find("TileGroup").transform;
			float _tilesX = _tiles.localPosition.x;
			// A tile reaching TileEnd is moved to x 24, while the group as a whole keeps moving
			// left.
			_game.Run("wait 1", "trigger TileEnd Tile_0", "trigger TileEnd Field");
			Assert.True(_tiles.localPosition.x < _tilesX);
			Assert.Equal(24, GameObject.Find("Tile_0").transform.localPosition.x);

			// Waits up to 20 s for an active monster. The hero's hit effect turns on only when
			// that monster's trigger meets the hero.
			Assert.True(Until(_game, () => With<MonsterMove>() != null, 20));
			GameObject _hero = GameObject.Find(With<HeroMove>().name);
			GameObject _monster = With<MonsterMove>();
			Assert.False(_hero.GetComponent<HeroMove>()._fxHit.activeSelf);
			_game.Run("trigger " + _monster.name + " " + _hero.name);
			Assert.True(_hero.GetComponent<HeroMove>()._fxHit.activeSelf);

			_game.Run("send RandomItemCall AppearChestA", "tap Chest");
			Assert.Equal("open", Game.Get<Animation>("Chest").playing);
			_game.Run("click Bn_RebirthInfo");
			Assert.Equal("Gold +10%", _game.Text("Label_NextRebirthInfo"));

			Transform _gold = GameObject.Find("Label_MyGold").transform;
			// A tap on the field starts a TweenScale on the gold label, so its scale is caught
			// above 1.1 right afterwards.
			_game.Run("tap Field");
			Assert.True(_gold.localScale.x > 1.1f);
			Assert.True(_gold.GetComponent<TweenScale>().enabled);

			// GameObject.Find returns active objects only. The first building object is not found
			// before purchase and is found after it, and a Fx_Building clone shows within 6.2 s.
			Assert.Null(GameObject.Find("BuildingObj_0"));
			_game.Run("send CheatMgr CheatAddGold", "click Building0");
			Assert.True(GameObject.Find("BuildingObj_0").activeSelf);
			Assert.True(Until(_game, () => GameObject.Find("Fx_Building(Clone)") != null, 6.2f));
		}
	}

	[Fact]
	public void DocumentsPathFollowsThePlatform()
	{
		// On iPhone and Android the file name is joined to persistentDataPath. In the Windows
		// editor it is joined to dataPath plus StreamingAssets.
		Application.persistentDataPath = "/var/mobile/Applications/ABC/Documents";
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal("/var/mobile/Applications/ABC/Documents/save.dat", PathForDocumentsMgr.pathForDocumentsFile("save.dat"));
		Application.persistentDataPath = "/data/game/files";
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("/data/game/files/save.dat", PathForDocumentsMgr.pathForDocumentsFile("save.dat"));
		Application.dataPath = "/game/Data";
		Application.platform = RuntimePlatform.WindowsEditor;
		Assert.Equal("/game/Data/StreamingAssets/save.dat", PathForDocumentsMgr.pathForDocumentsFile("save.dat"));
	}
}

using UnityEngine;
using Xunit;

/// <summary>Mailbox, coupon, options and sound, rate popup, leaderboard.</summary>
public class ServiceTests
{
	static bool Active(string name)
	{
		// GameObject.Find returns active objects only, so this tells whether the named object is
		// shown.
		return GameObject.Find(name) != null;
	}

	/// <summary>A first launch into Main, then the given level and gold, and a launch on that save.</summary>
	static Game AtLevel(string level, string platform = "Android")
	{
		// The first launch creates the save, and the relaunch callback overwrites level and gold
		// in it before the game reads them.
		return new Game("English", platform).ToMain().Relaunch(() => {
			PlayerPrefs.SetString("MyLevel", level);
			PlayerPrefs.SetString("MyGold", "100000000");
		}, 3, "English", platform);
	}

	static float RatePopupX()
	{
		return GameObject.Find("Panel_RatePopup").transform.localPosition.x;
	}

	[Fact]
	public void MailboxListsUnclaimedPostsAndPaysEachClaimOnce()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			// Posts 0 and 1 are listed for a new player. Post 2 appears only after the save holds
			// a particular player code.
			Assert.True(Active("PostItem_0") && Active("PostItem_1") && Active("Icon_Post"));
			Assert.False(Active("PostItem_2") || Active("PostItem_3"));
			Assert.Equal("", _game.Text("LabelInfoMessage"));

			_game.Relaunch(() => PlayerPrefs.SetString("CsCode", "Player1234111a"));
			Assert.True(Active("PostItem_2"));
			Assert.False(Active("PostItem_3"));
			long _gold = SystemMgr._systemMgr._myGold;
			// A second click on the same post pays nothing more. The single payment lands between
			// 500000 and 999999, and Post_3 marks it claimed.
			_game.Run("click PostItem_2", "click PostItem_2");
			Assert.InRange(SystemMgr._systemMgr._myGold - _gold, 500000, 999999);
			Assert.Equal("1", _game.Pref("Post_3"));
			_game.Run("click PostItem_0");
			// The post icon stays until the last unclaimed post is taken.
			Assert.True(Active("Icon_Post"));
			_game.Run("click PostItem_1");
			Assert.False(Active("Icon_Post"));

			_game.Launch();
			_game.Run("wait 3");
			Assert.False(Active("PostItem_0") || Active("PostItem_1") || Active("PostItem_2") || Active("Icon_Post"));
		}
	}

	[Fact]
	public void StoreVersionOtherThanTheAppsShowsTheUpdateNotice()
	{
		using(Game _game = new Game())
		{
			Application.version = "0.9";
			_game.ToMain();
			// A store version that differs from the app's shows an update notice, with different
			// wording on Android and iOS.
			Assert.StartsWith("The version in the store", _game.Text("LabelInfoMessage"));
		}
		using(Game _game = new Game("English", "iOS"))
		{
			Application.version = "0.9";
			_game.ToMain();
			Assert.Equal("A new version is out. Please update.", _game.Text("LabelInfoMessage"));
		}
	}

	[Fact]
	public void CouponGrantsItsRewardOnceAndAnEmptyFieldSendsNothing()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			long _ruby = SystemMgr._systemMgr._myRuby;
			Assert.False(Active("Label_Input_Coupon"));
			// An empty field only logs a prompt and shows neither result message.
			_game.Run("click Bn_CouponEnter", "click Bn_EnterCoupon");
			Assert.True(_game.Logged("Input friend name"));
			Assert.False(Active("Message_CouponOk") || Active("Message_CouponFail"));

			_game.Run("type Label_Input_Coupon RUBY_1000", "click Bn_EnterCoupon");
			Assert.True(Active("Message_CouponOk"));
			Assert.Equal(_ruby + 1000, SystemMgr._systemMgr._myRuby);
			// The same code a second time fails and grants nothing. The 1.1 s wait lets the
			// earlier message close first.
			_game.Run("wait 1.1", "click Bn_EnterCoupon");
			Assert.True(Active("Message_CouponFail"));
			Assert.False(Active("Message_CouponOk"));
			Assert.Equal(_ruby + 1000, SystemMgr._systemMgr._myRuby);

			// A redeemed code stays used after a relaunch.
			_game.Launch();
			_game.Run("wait 3", "click Bn_CouponEnter", "type Label_Input_Coupon RUBY_1000", "click Bn_EnterCoupon");
			Assert.True(Active("Message_CouponFail"));
			Assert.Equal(_ruby + 1000, SystemMgr._systemMgr._myRuby);
			_game.Run("click Bn_CouponClose");
			Assert.False(Active("Label_Input_Coupon"));
		}
	}

	[Fact]
	public void CouponPacksGrantShopItemsAndBadCodesGrantNothing()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			long _ruby = SystemMgr._systemMgr._myRuby;
			_game.Run("click Bn_CouponEnter", "type Label_Input_Coupon PACK_A", "click Bn_EnterCoupon", "wait 1.1");
			// PACK_A adds 100 rubies and PACK_B 1500, for 1600 in all.
			Assert.Equal(_ruby + 100, SystemMgr._systemMgr._myRuby);
			_game.Run("type Label_Input_Coupon PACK_B", "click Bn_EnterCoupon", "wait 1.1");
			Assert.Equal(_ruby + 1600, SystemMgr._systemMgr._myRuby);

			_game.Run("type Label_Input_Coupon PACK_C", "click Bn_EnterCoupon");
			Assert.True(Active("Message_CouponFail"));
			// A code with characters outside letters, digits and underscore is not sent: no fail
			// message and no loading panel appear. A valid code afterwards still adds 1000.
			_game.Run("wait 1.1", "type Label_Input_Coupon PACK-A!", "click Bn_EnterCoupon");
			Assert.False(Active("Message_CouponFail") || Active("Panel_Loading"));
			Assert.Equal(_ruby + 1600, SystemMgr._systemMgr._myRuby);
			_game.Run("type Label_Input_Coupon RUBY_1000", "click Bn_EnterCoupon");
			Assert.Equal(_ruby + 2600, SystemMgr._systemMgr._myRuby);
		}
	}

	[Fact]
	public void OptionsShowTheCodeAndVersionKeepTheUnitLimitAndSoundAndOpenTheAddresses()
	{
		using(Game _game = new Game())
		{
			_game.ToMain();
			Assert.Equal(_game.Pref("CsCode"), _game.Text("Label_CsCode"));
			Assert.Equal("V.1.0", _game.Text("Label_BuildVersions"));
			// The limit starts at 200 and moves in steps of 100. Two raises stop at 300, so 300 is
			// the top, and three lowerings stop at 100, the bottom.
			Assert.Equal("200", _game.Text("Label_UnitLimitOptionCount"));
			_game.Run("send OptionMgr UnitLimitCountChange 1", "send OptionMgr UnitLimitCountChange 1");
			Assert.Equal("300", _game.Text("Label_UnitLimitOptionCount"));
			for(int i = 0; i < 3; i++) _game.Run("send OptionMgr UnitLimitCountChange -1");
			Assert.Equal("100", _game.Text("Label_UnitLimitOptionCount"));

			_game.Run("click Bn_Sound");
			Assert.Equal(0f, AudioListener.volume);
			Assert.False(Active("CheckMarkSound"));
			_game.Run("click Bn_Mail", "click Bn_MoreGame");
			Assert.StartsWith("mailto:", Assert.Single(Application.OpenedUrls));
			Assert.Equal("market://search?q=pub:RalroRio Studio", Assert.Single(AndroidNativeUtility.OpenedPages));

			// Unit limit and mute survive a relaunch, and a second sound click restores volume 1.
			_game.Launch();
			_game.Run("wait 3");
			Assert.Equal("100", _game.Text("Label_UnitLimitOptionCount"));
			Assert.Equal(0f, AudioListener.volume);
			Assert.False(Active("CheckMarkSound"));
			_game.Run("click Bn_Sound");
			Assert.Equal(1f, AudioListener.volume);
			Assert.True(Active("CheckMarkSound"));
			_game.Run("click Bn_DataSave", "wait 0.1");
			Assert.Equal("GameDataSave", Engine.ActiveScene);
		}
	}

	[Fact]
	public void RatePopupOpensOncePastLevel109AndRatingOpensTheStorePage()
	{
		using(Game _game = AtLevel("109"))
		{
			_game.Run("click Bn_TapGold", "wait 2");
			// At level 109 a gold tap brings the popup on screen. Rate It slides it away and opens
			// the store page once, and it is not offered again.
			Assert.Equal(0f, RatePopupX());
			_game.Run("click Bn_RateIt", "wait 2");
			Assert.Equal(-1500f, RatePopupX());
			Assert.Equal("market://details?id=com.example.workhardheroii", Assert.Single(AndroidNativeUtility.OpenedPages));
			_game.Run("click Bn_TapGold", "wait 2");
			Assert.Equal(-1500f, RatePopupX());
		}
	}

	[Fact]
	public void RatePopupWaitsForLevel110AndIsNotOfferedAfterNoThanks()
	{
		using(Game _game = AtLevel("108"))
		{
			// At 108 the first tap does not open the popup and the second does. No Thanks closes
			// it without opening a page, and it stays closed after a relaunch.
			_game.Run("click Bn_TapGold", "wait 2");
			Assert.Equal(-1500f, RatePopupX());
			_game.Run("click Bn_TapGold", "wait 2");
			Assert.Equal(0f, RatePopupX());
			_game.Run("click Bn_NoThanks", "wait 2");
			Assert.Equal(-1500f, RatePopupX());
			Assert.Empty(AndroidNativeUtility.OpenedPages);

			_game.Launch();
			_game.Run("wait 3", "click Bn_TapGold", "wait 2");
			Assert.Equal(-1500f, RatePopupX());
		}
	}

	[Fact]
	public void OnAndroidTheLeaderboardSignsInSubmitsTheLevelAndTakesAchievements()
	{
		using(Game _game = AtLevel("9"))
		{
			// Google Play is connected only on the Ranking click, which submits level 9 and shows
			// the level board. A gold tap then unlocks one achievement.
			Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
			_game.Run("click Bn_Ranking");
			Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
			Assert.Contains(new System.Collections.Generic.KeyValuePair<string, long>("LB_HIGHEST_LEVEL", 9), GooglePlayManager.Instance.SubmittedScores);
			Assert.Equal("LB_HIGHEST_LEVEL", Assert.Single(GooglePlayManager.Instance.ShownLeaderboards));
			_game.Run("click Bn_TapGold");
			Assert.Equal("ACHIEVE_A0", Assert.Single(GooglePlayManager.Instance.UnlockedAchievements));
		}
	}

	[Fact]
	public void OnIOSGameCenterIsSetUpAndShowsTheBoardWithTheLevel()
	{
		using(Game _game = AtLevel("42", "iOS"))
		{
			// Game Center is authenticated at start. Ranking reports level 42 and shows the board
			// once.
			Assert.Contains(IOSNativePopUpManager.Messages, m => m.StartsWith("Player Authed"));
			_game.Run("click Bn_Ranking");
			Assert.Equal(42, GameCenterManager.ReportedScores["WORKHEROHIGHLEVEL"]);
			Assert.Equal(1, GameCenterManager.LeaderboardsShown);
			Assert.Contains("Leaderboard 42: Score: 42\nRank:1", IOSNativePopUpManager.Messages);

			// After a relaunch at level 5, the board loaded at start still shows 42. Reporting 5
			// is logged, but the shown score stays 42.
			_game.Relaunch(() => PlayerPrefs.SetString("MyLevel", "5"), 3, "English", "iOS");
			Assert.Contains("Leaderboard WORKHEROHIGHLEVEL: Score: 42\nRank:1", IOSNativePopUpManager.Messages);
			_game.Run("click Bn_Ranking");
			Assert.True(_game.Logged("GameCenter: score 5 reported"));
			Assert.Contains("Leaderboard 42: Score: 42\nRank:1", IOSNativePopUpManager.Messages);
		}
	}
}

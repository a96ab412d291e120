/*
 * Starts fresh Game sessions to check the first launch, loading with and without a reachable
 * server, the login and intro scenes, number parsing under another culture, and language choice.
 * The system language is passed to the Game constructor or to Launch.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>First launch, login, intro, language.</summary>
public class LaunchTests
{
	[Fact]
	public void FirstLaunchSeedsTheSaveAndFetchesNewerStateData()
	{
		using(Game _game = new Game())
		{
			// By 0.7 s the first launch has made a player code, fetched state data version 2 from
			// the server, seeded KingdomData1, and reached Login.
			_game.Run("wait 0.7");
			Assert.StartsWith("Player", _game.Pref("CsCode"));
			Assert.EndsWith("a", _game.Pref("CsCode"));
			Assert.Equal("2", _game.Pref("StateDataVersion"));
			Assert.Contains("<DataVersion Data=\"2\"/>", _game.Pref("StateData"));
			Assert.Equal("!", _game.Pref("KingdomData1"));
			Assert.Equal("Login", Engine.ActiveScene);
		}
	}

	[Fact]
	public void WithNoServerLoadingGoesOnWithTheShippedData()
	{
		// The server variable is saved and restored in finally so other tests keep their setting.
		// With an unreachable port, loading uses the shipped version 0 and goes on to Intro.
		string _server = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		try
		{
			using(Game _game = new Game())
			{
				_game.Run("wait 2");
				Assert.Equal("0", _game.Pref("StateDataVersion"));
				Assert.Equal("Intro", Engine.ActiveScene);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", _server);
		}
	}

	[Fact]
	public void LoginShowsTheVersionsAndGoesToIntroOnlyTheFirstTime()
	{
		using(Game _game = new Game())
		{
			_game.Run("wait 0.7");
			Assert.Equal("Login", Engine.ActiveScene);
			Assert.Equal("Game Version : v 1.0(2)", _game.Text("Label_GameVersion"));
			_game.ToMain();
			// ShowIntro is set after the first run, so the next launch goes straight to Main.
			Assert.Equal("1", _game.Pref("ShowIntro"));
			_game.Launch();
			_game.Run("wait 3");
			Assert.Equal("Main", Engine.ActiveScene);
		}
	}

	[Fact]
	public void StateDataReadsTheSameOnADeviceWithADecimalComma()
	{
		using(Game _game = new Game())
		{
			// The culture is set before loading, so 0.3 must parse the same under a decimal comma.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			_game.ToMain();
			Assert.Equal(0.3f, SystemDataMgr._systemDataMgr._heroMoveSpeed);
		}
	}

	[Fact]
	public void IntroShowsItsLinesInTheSystemLanguage()
	{
		using(Game _game = new Game("Korean"))
		{
			_game.Run("wait 3.5");
			Assert.Equal("나는야 위대한 용사!", _game.Text("Label_DialogText"));
			_game.Run("send IntroMgr NextMessage", "wait 1.5");
			Assert.Equal("몬스터들을 모두 섬멸해서 내 이름을 세상이 알리리라!", _game.Text("Label_DialogText"));
		}
		using(Game _game = new Game("Danish"))
		{
			_game.ToMain();
			Assert.Contains("Next!!", string.Join("\n", GameHost._output));
		}
	}

	[Fact]
	public void ChosenLanguageIsKeptForTheNextLaunch()
	{
		using(Game _game = new Game("German"))
		{
			_game.ToMain();
			Assert.Equal("Gold", _game.Text("Label_Title_Gold"));
			// The chosen code kr is stored as Korean and wins over the German system language on
			// the next launch.
			_game.Run("send LanguageDataLoad ChangeLanguage kr");
			Assert.Equal("Korean", _game.Pref("CurrentLanguage"));
			_game.Launch("German");
			_game.Run("wait 3");
			Assert.Equal("골드", _game.Text("Label_Title_Gold"));
		}
	}
}

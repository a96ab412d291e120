using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host on a fresh save folder and drives it with the host's own commands. Any error or
/// exception that the game logs fails the test.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string _save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public Game(string language = "English", string platform = "Android")
	{
		GameHost._write = _ => { };
		Launch(language, platform);
	}

	/// <summary>Starts the game again on the same save folder, as a new launch of the app.</summary>
	public void Launch(string language = "English", string platform = "Android")
	{
		GameHost._output.Clear();
		GameHost.Start(language, platform, _save);
	}

	/// <summary>Sets saved values, then launches again on that save and runs on for the given seconds.</summary>
	public Game Relaunch(Action set, float seconds = 3, string language = "English", string platform = "Android")
	{
		set();
		PlayerPrefs.Save();
		Launch(language, platform);
		return Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>A first launch into Main, then the given saved values (int or string), then a launch on that save.</summary>
	public static Game Seeded(params object[] keyValues)
	{
		return new Game().ToMain().Relaunch(() => Save(keyValues));
	}

	public static void Save(params object[] keyValues)
	{
		for(int i = 0; i < keyValues.Length; i += 2)
		{
			if(keyValues[i + 1] is int) PlayerPrefs.SetInt((string)keyValues[i], (int)keyValues[i + 1]);
			else PlayerPrefs.SetString((string)keyValues[i], (string)keyValues[i + 1]);
		}
	}

	public Game Run(params string[] lines)
	{
		foreach(string _line in lines) GameHost.Execute(_line);
		return this;
	}

	public string Show(string name)
	{
		Run("show " + name);
		return GameHost._output.Last();
	}

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	public string Pref(string key)
	{
		Run("pref " + key);
		return GameHost._output.Last().Substring(key.Length + 3);
	}

	public bool Logged(string text)
	{
		return GameHost._output.Any(l => l.Contains(text));
	}

	/// <summary>From a first launch through the seven intro lines into Main.</summary>
	public Game ToMain()
	{
		Run("wait 3");
		for(int i = 0; i < 7; i++) Run("send IntroMgr NextMessage", "wait 1.5");
		Run("wait 2");
		Assert.Equal("Main", Engine.ActiveScene);
		return this;
	}

	public void Dispose()
	{
		string[] _bad = GameHost._output.Where(l => l.StartsWith("[Error]") || l.StartsWith("[Exception]")).ToArray();
		Engine.Reset(_save);
		Directory.Delete(_save, true);
		Assert.Empty(_bad);
	}
}

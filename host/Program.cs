using System;
using System.IO;

/// <summary>
/// The start: dotnet run --project host [-- LANGUAGE PLATFORM], commands on standard input.
/// The save folder is GAME_SAVE, or save/ in the current folder.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string _language = args.Length > 0 ? args[0] : "English";
		string _platform = args.Length > 1 ? args[1] : "Android";
		string _save = Environment.GetEnvironmentVariable("GAME_SAVE") ?? Path.Combine(Environment.CurrentDirectory, "save");
		GameHost.Start(_language, _platform, _save);
		string _line;
		while((_line = Console.ReadLine()) != null && GameHost.Execute(_line))
		{
		}
		UnityEngine.PlayerPrefs.Save();
	}
}

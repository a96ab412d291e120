// Stand-in for Unity's runtime services (UnityEngine, UnityEngine.SceneManagement): Application, SceneManager, Time, Input, Screen, Debug, PlayerPrefs, WWW and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, null); }

		/// <summary>Done once the scene has loaded (at the end of the frame).</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation _op = new AsyncOperation();
			Engine.LoadScene(sceneName, _op);
			return _op;
		}
	}
}

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Application
	{
		/// <summary>
		/// Settable here; in Unity, Application.platform is read-only and reports the platform the
		/// player runs on.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string version { get; set; } = "1.0";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string persistentDataPath { get; set; } = "";
		public static string dataPath { get; set; } = "";
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void OpenURL(string url)
		{
			// Only records and logs the URL; Unity's OpenURL hands it to the system to open.
			OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			// Only sets a flag for Engine and saves prefs; Unity's Quit closes the player.
			Engine.QuitRequested = true;
			PlayerPrefs.Save();
		}

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Gives the frame time and cannot be set, unlike Unity, where fixedDeltaTime is the
		/// settable physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine._time; } }
		public static int frameCount { get { return Engine._frame; } }
	}

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	/// <summary>A press comes from Engine.Tap / Engine.PressKey and lasts one frame; a finger's touch comes from Engine.Drag, a phase a frame.</summary>
	public static class Input
	{
		/// <summary>
		/// Always zero here, unlike Unity, which gives the mouse position in pixels.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return Engine._touch.HasValue ? 1 : 0; } }
		/// <summary>
		/// The index is ignored; Unity returns the touch at that index.
		/// </summary>
		public static Touch GetTouch(int index) { return Engine._touch.Value; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine._tapping; }
		public static bool GetKeyDown(KeyCode key) { return Engine._keys.Contains(key); }
		/// <summary>
		/// Same check as GetKeyDown, so a pressed key also reads as released in that frame; Unity
		/// reports only the frame the key is let go.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return Engine._keys.Contains(key); }
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>Every line goes to Engine.Logged.</summary>
	public static class Debug
	{
		public static void Log(object message) { Engine.Log(LogType.Log, Text(message)); }
		public static void LogWarning(object message) { Engine.Log(LogType.Warning, Text(message)); }
		public static void LogError(object message) { Engine.Log(LogType.Error, Text(message)); }
		public static void LogException(Exception exception) { Engine.Log(LogType.Exception, exception.ToString()); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	/// <summary>
	/// Kept in PlayerPrefs.json under Application.persistentDataPath (written at the end of a frame when
	/// changed, on Save and on Quit). One value of one type per key; a Get of another type gives the default.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, object> _values = new Dictionary<string, object>();
		static string _loadedPath;
		static bool _loaded, _dirty;

		static Dictionary<string, object> Values
		{
			get
			{
				if(!_loaded || _loadedPath != Application.persistentDataPath)
				{
					Flush();
					Load();
				}
				return _values;
			}
		}

		internal static void Reload() { _loaded = false; }

		static string FilePath(string folder) { return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, FileName); }

		static void Load()
		{
			_loadedPath = Application.persistentDataPath;
			_loaded = true;
			_dirty = false;
			_values = new Dictionary<string, object>();
			string _file = FilePath(_loadedPath);
			if(_file == null || !File.Exists(_file)) return;
			Dictionary<string, string[]> _stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(_file));
			foreach(KeyValuePair<string, string[]> pair in _stored)
			{
				string _text = pair.Value[1];
				_values[pair.Key] = pair.Value[0] == "int" ? int.Parse(_text, CultureInfo.InvariantCulture)
					: pair.Value[0] == "float" ? (object)float.Parse(_text, CultureInfo.InvariantCulture) : _text;
			}
		}

		internal static void Flush()
		{
			if(_dirty) Save();
		}

		public static void Save()
		{
			_dirty = false;
			string _file = FilePath(_loadedPath);
			if(!_loaded || _file == null) return;
			Directory.CreateDirectory(_loadedPath);
			Dictionary<string, string[]> _stored = _values.ToDictionary(pair => pair.Key, pair => new[] {
				pair.Value is int ? "int" : pair.Value is float ? "float" : "string",
				Convert.ToString(pair.Value, CultureInfo.InvariantCulture) });
			File.WriteAllText(_file, JsonSerializer.Serialize(_stored, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			_dirty = true;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if(Values.Remove(key)) _dirty = true;
		}

		public static void DeleteAll()
		{
			Values.Clear();
			_dirty = true;
		}
	}

	/// <summary>
	/// A real HTTP GET that finishes before the constructor returns. The setting GAME_SERVER
	/// (e.g. http://127.0.0.1:8090) replaces the scheme and host of every URL.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public string text { get; private set; } = "";
		public string error { get; private set; }
		/// <summary>
		/// Always true because the constructor blocks until the request ends; Unity's WWW downloads
		/// in the background and is done later.
		/// </summary>
		public bool isDone { get { return true; } }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				using(HttpResponseMessage _response = _http.Send(new HttpRequestMessage(HttpMethod.Get, Redirect(url))))
				using(StreamReader _reader = new StreamReader(_response.Content.ReadAsStream()))
				{
					string _body = _reader.ReadToEnd();
					if(_response.IsSuccessStatusCode) text = _body;
					else error = (int)_response.StatusCode + " " + _response.ReasonPhrase;
				}
			}
			catch(Exception e)
			{
				error = e.Message;
			}
		}

		static string Redirect(string url)
		{
			string _server = Environment.GetEnvironmentVariable("GAME_SERVER");
			Uri _uri;
			if(string.IsNullOrEmpty(_server) || !Uri.TryCreate(url, UriKind.Absolute, out _uri)) return url;
			return _server.TrimEnd('/') + _uri.PathAndQuery;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public void Dispose() { }
	}
}

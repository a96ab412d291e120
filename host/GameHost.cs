/*
 * Runs the game without the Unity editor and drives it from typed commands. Start fixes the
 * culture to invariant, starts a local game server unless GAME_SERVER is already set, resets the
 * engine on the save folder, fills in the Application fields and loads the Install scene. After
 * that, each Execute call parses one command: wait, key, drag, focus and pref are handled
 * directly, and any other first word is a verb applied to a named object through ObjectCommand.
 * Every output line goes through Write, which records it in _output and passes it to _write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServerStandIn;
using UnityEngine;

/// <summary>
/// Plays Unity's part: sets the save folder, version, platform and language, starts the game-server
/// stand-in, loads the first scene and turns typed commands into frames and input.
/// </summary>
public static class GameHost
{
	/// <summary>
	/// Holds every written line in order. _write is a public field, so it can be replaced to
	/// redirect output; it writes to the console until then.
	/// </summary>
	public static readonly List<string> _output = new List<string>();
	public static Action<string> _write = Console.WriteLine;
	/// <summary>
	/// Set only when this process started the server itself; it stays null if GAME_SERVER was
	/// already set from outside.
	/// </summary>
	static GameServer _server;

	static GameHost()
	{
		// Runs once per process. Plain Log messages pass through unchanged, and other types get
		// their name in brackets, so a warning prints as "[Warning] text".
		Engine.Logged += (type, message) => Write(type == LogType.Log ? message : "[" + type + "] " + message);
	}

	public static void Start(string language, string platform, string saveFolder)
	{
		// Sets invariant culture on the current thread and as the default for new threads, so
		// "0.5" parses and prints the same on every machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		// A second Start in the same process finds the variable set and starts no new server, but
		// _server from the first call is kept and gets the new save folder below.
		if(Environment.GetEnvironmentVariable("GAME_SERVER") == null)
		{
			_server = new GameServer(Path.Combine(AppContext.BaseDirectory, "GameServer", "www"));
			_server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER", _server.Url);
		}
		if(_server != null) _server.UsedCodesFile = Path.Combine(saveFolder, "UsedCoupons.txt");
		Engine.Reset(saveFolder);
		Application.version = "1.0";
		Application.dataPath = AppContext.BaseDirectory;
		// "iOS" is mapped by hand; any other name must match a RuntimePlatform member exactly,
		// because Enum.Parse here is case-sensitive and throws on a mismatch.
		Application.platform = platform == "iOS" ? RuntimePlatform.IPhonePlayer : Enum.Parse<RuntimePlatform>(platform);
		Application.systemLanguage = Enum.Parse<SystemLanguage>(language);
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Install");
	}

	public static void Write(string text)
	{
		_output.Add(text);
		_write(text);
	}

	/// <summary>Runs one command line; false once the game should end.</summary>
	public static bool Execute(string line)
	{
		// Empty entries are dropped, so repeated spaces are harmless, and a blank line does
		// nothing.
		string[] _words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(_words.Length == 0) return true;
		if(_words[0] == "quit") return false;
		if(_words[0] == "wait")
		{
			Engine.Run(float.Parse(_words[1], CultureInfo.InvariantCulture));
		}
		else if(_words[0] == "key")
		{
			// The key name is parsed ignoring case, so "space" works. One frame is stepped so the
			// press is processed.
			Engine.PressKey(Enum.Parse<KeyCode>(_words[1], true));
			Engine.Step();
		}
		else if(_words[0] == "drag")
		{
			// Steps as many frames as Drag returns for the given x and y offsets.
			int _frames = Engine.Drag(new Vector2(float.Parse(_words[1], CultureInfo.InvariantCulture), float.Parse(_words[2], CultureInfo.InvariantCulture)));
			for(int i = 0; i < _frames; i++) Engine.Step();
		}
		else if(_words[0] == "focus")
		{
			Engine.SetFocus(_words[1] == "on");
			Engine.Step();
		}
		else if(_words[0] == "pref")
		{
			Write(_words[1] + " = " + Pref(_words[1]));
		}
		else
		{
			ObjectCommand(_words);
		}
		// Any command, not only quit, ends the loop once the engine reports that a quit was
		// requested.
		return !Engine.QuitRequested;
	}

	static void ObjectCommand(string[] words)
	{
		int _next;
		// Only "show" also finds inactive objects; the other verbs see only active ones. _next is
		// the index just after the matched name.
		GameObject _obj = Named(words, 1, words[0] == "show", out _next);
		string _rest = string.Join(" ", words, _next, words.Length - _next);
		if(_obj == null)
		{
			Write("not found: " + string.Join(" ", words, 1, words.Length - 1));
			return;
		}
		// click, tap, trigger and send fall through to Engine.Step, and so does a click on an
		// object that is not clickable. show, type, not-found and unknown verbs return without
		// stepping a frame.
		switch(words[0])
		{
		case "show":
			Write(Show(_obj));
			return;
		case "type":
			_obj.GetComponent<UILabel>().text = _rest;
			return;
		case "click":
			Collider _collider = _obj.GetComponent<Collider>();
			if(_collider == null || !_collider.enabled) Write(_obj.name + " is not clickable");
			else _obj.SendMessage("OnClick");
			break;
		case "tap":
			Engine.Tap(_obj);
			break;
		case "trigger":
			int _end;
			// The first name was matched as the longest run, so for "trigger A B" the name "A B"
			// wins over "A" if such an object exists.
			GameObject _other = Named(words, _next, false, out _end);
			if(_other == null) { Write("not found: " + _rest); return; }
			_obj.SendMessage("OnTriggerEnter", _other.GetComponent<Collider>());
			break;
		case "send":
			// Words after the method name become one argument, e.g. "send X M 2" passes "2",
			// converted by Argument.
			if(_next + 1 < words.Length) _obj.SendMessage(words[_next], Argument(_obj, words[_next], string.Join(" ", words, _next + 1, words.Length - _next - 1)));
			else _obj.SendMessage(words[_next]);
			break;
		default:
			Write("unknown command: " + words[0]);
			return;
		}
		Engine.Step();
	}

	/// <summary>The object named by the longest run of words from start on (names may hold spaces).</summary>
	static GameObject Named(string[] words, int start, bool inactiveToo, out int next)
	{
		// Tries the longest name first. For "click Main Camera", "Main Camera" is tried before
		// "Main", and next becomes 3.
		for(next = words.Length; next > start; next--)
		{
			string _name = string.Join(" ", words, start, next - start);
			GameObject _obj = inactiveToo ? Engine.FindAny(_name) : GameObject.Find(_name);
			if(_obj != null) return _obj;
		}
		return null;
	}

	/// <summary>The argument converted to the parameter type of the receiving method, as the inspector would have set it.</summary>
	static object Argument(GameObject obj, string method, string text)
	{
		// Uses the first component that has a method of this name with exactly one parameter; if
		// none does, the raw string is sent. Overloads with this name make GetMethod throw.
		foreach(MonoBehaviour _behaviour in obj.GetComponents<MonoBehaviour>())
		{
			MethodInfo _method = _behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(_method != null && _method.GetParameters().Length == 1)
			{
				return Convert.ChangeType(text, _method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
			}
		}
		return text;
	}

	static string Pref(string key)
	{
		// Tries string, then float, then int. A key stored as 0 or 0.0 prints "0" through the int
		// branch.
		if(!PlayerPrefs.HasKey(key)) return "(none)";
		string _text = PlayerPrefs.GetString(key);
		if(_text != string.Empty) return _text;
		float _float = PlayerPrefs.GetFloat(key);
		return _float != 0 ? _float.ToString(CultureInfo.InvariantCulture) : PlayerPrefs.GetInt(key).ToString();
	}

	static string Show(GameObject obj)
	{
		string _text = obj.name + ": " + (obj.activeInHierarchy ? "active" : "inactive");
		UILabel _label = obj.GetComponent<UILabel>();
		if(_label != null) _text += " text=\"" + _label.text + "\"";
		UISprite _sprite = obj.GetComponent<UISprite>();
		// "0.##" prints a fill of 0.5 as "0.5" and 1 as "1".
		if(_sprite != null) _text += " sprite=" + _sprite.spriteName + " fill=" + _sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + " color=" + _sprite.color;
		TextMesh _mesh = obj.GetComponent<TextMesh>();
		if(_mesh != null) _text += " mesh=\"" + _mesh.text + "\"";
		Collider _collider = obj.GetComponent<Collider>();
		if(_collider != null) _text += " clickable=" + _collider.enabled;
		Animator _animator = obj.GetComponent<Animator>();
		if(_animator != null) _text += " playing=" + _animator.playing;
		Animation _animation = obj.GetComponent<Animation>();
		if(_animation != null) _text += " playing=" + _animation.playing;
		Camera _camera = obj.GetComponent<Camera>();
		if(_camera != null) _text += " fieldOfView=" + _camera.fieldOfView.ToString(CultureInfo.InvariantCulture);
		// Only components that are present add fields. The line always ends with " at " and the
		// local position.
		return _text + " at " + obj.transform.localPosition;
	}
}

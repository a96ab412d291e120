/*
 * Builds each scene the host can load. Register maps scene names to builder methods, and each
 * builder creates named objects and adds scripts with their inspector fields set in a lambda.
 * Engine runs a builder while it is building a scene, so no Awake runs until the builder returns,
 * and every reference set here is in place before any script wakes. Each builder first makes the
 * objects a manager needs, then the manager that is handed them.
 */
using UnityEngine;

/// <summary>
/// The scene builders: each creates the objects that the scripts find by name or are handed in the
/// inspector, with the inspector values they read. Main is in MainScene.cs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This must run before any scene is loaded, because a name with no builder only logs an error.
	/// Registering a name again replaces its builder.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Install", Install);
		Engine.RegisterScene("Login", Login);
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("Main", MainScene.Build);
		Engine.RegisterScene("KingdomMove", KingdomMove);
		Engine.RegisterScene("Rebirth", Rebirth);
		Engine.RegisterScene("GameDataSave", GameDataSave);
	}

	/// <summary>Kept across scenes: the language table and the sound list.</summary>
	static void Install()
	{
		Make.Obj("LanguageDataLoad").Add<LanguageDataLoad>(l => { l.LanguageData = Make.Data("LanguageData.xml"); l._lastTextIdNum = 163; });
		GameObject _sound = Make.Obj("SoundDataAssetLink");
		_sound.Add<SoundDataAssetLink>(s => s._soundDataAsset = Make.Clips(4));
		_sound.Add<DontDestroyObj>();
		HeroObjLink();

		UILabel _info = Make.Label("Label_LoadingInfo");
		GameObject _web = Make.Obj("LoadDataFromWeb");
		_web.Add<LoadDataFromWeb>(w => w.enabled = false);
		PreLoading _login = Make.Loading("PreLoading_Login", "Login", 0.5f);
		Make.Obj("InstallMgr").Add<InstallMgr>(i => {
			i._labelLoadingInfo = _info;
			i._loadDataFromWeb = _web;
			i._preLoadingLogin = _login.gameObject;
			i._defaultStateDataTxt = Make.Data("StateData.xml");
		});
	}

	static void Login()
	{
		HeroObjLink();
		Make.Label("Label_GameVersion");
		PreLoading _intro = Make.Loading("PreLoading_Intro", "Intro", 0.5f);
		PreLoading _main = Make.Loading("PreLoading_Main", "Main", 0.5f);
		Make.Obj("LoginMgr").Add<LoginMgr>(l => { l._preLoadingIntro = _intro.gameObject; l._preLoadingMain = _main.gameObject; });
		Make.Obj("SystemDataMgr").Add<SystemDataMgr>();
	}

	static void Intro()
	{
		GameObject _intro = Make.Obj("IntroMgr");
		GameObject _messageGroup = Make.Obj("MessageGroup", null, false);
		UILabel _text = Make.Label("Label_DialogText", _messageGroup);
		// The tween starts disabled, so the label keeps its scale until a script plays it. A play
		// grows it from 0.8 to full size on x and y, with z left at 1.
		_text.gameObject.Add<TweenScale>(t => { t.from = new Vector3(0.8f, 0.8f, 1); t.to = Vector3.one; t.enabled = false; });
		GameObject _next = Make.Send("Bn_DialogNext", _intro, "NextMessage", "", _messageGroup, false);
		GameObject _panelLoading = Make.Obj("Panel_Loading", null, false);
		PreLoading _main = Make.Loading("PreLoading_Main", "Main", 0.5f);
		GameObject _hero = Make.Model("Hero_Intro", null);
		_intro.Add<IntroMgr>(i => {
			i._preLoading = _main.gameObject;
			i._messageGroup = _messageGroup;
			i._dialogNextBn = _next;
			i._labelDialogText = _text;
			// Seven null entries; the builder puts no text in them.
			i._dialogText = new string[7];
			i._hero = _hero.GetComponent<Animator>();
			i._panelLoading = _panelLoading;
		});
	}

	static void KingdomMove()
	{
		Make.Loading("PreLoadingMain", "Main", 0.2f);
		Make.Obj("KingdomMoveMgr").Add<KingdomMoveMgr>();
	}

	static void Rebirth()
	{
		PreLoading _main = Make.Loading("PreLoading_Main", "Main", 0.5f);
		Make.Obj("RebirthStateReset").Add<RebirthStateReset>(r => r._preLoading = _main.gameObject);
	}

	static void GameDataSave()
	{
		Make.Obj("SaveGameMgr").Add<SaveGameMgr>();
	}

	/// <summary>The nine heroes that the loading screens show one of.</summary>
	static void HeroObjLink()
	{
		// The models go under Engine.Prefabs, an inactive holder, so none is found by name,
		// updated or woken. Install and Login each make a fresh set, because a scene load drops
		// the holder and destroys its old contents.
		GameObject[] _heroes = new GameObject[9];
		for(int i = 0; i < 9; i++) _heroes[i] = Make.Model("Hero_" + i, Engine.Prefabs);
		Make.Obj("HeroObjLink").Add<ObjectLink>(o => o._object = _heroes);
	}
}

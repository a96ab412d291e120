using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Small builders for the scenes: plain objects, NGUI widgets, prefabs kept under the inactive holder,
/// and the blank art placeholders.
/// </summary>
public static class Make
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject _obj = new GameObject(name);
		if(parent != null) _obj.transform.parent = parent.transform;
		_obj.SetActive(active);
		return _obj;
	}

	public static T Add<T>(this GameObject obj, Action<T> set = null) where T : Component
	{
		T _component = obj.AddComponent<T>();
		if(set != null) set(_component);
		return _component;
	}

	public static GameObject Prefab(string name)
	{
		return Obj(name, Engine.Prefabs);
	}

	public static UILabel Label(string name, GameObject parent = null, bool active = true)
	{
		return Obj(name, parent, active).Add<UILabel>();
	}

	public static UISprite Sprite(string name, GameObject parent = null, bool active = true)
	{
		return Obj(name, parent, active).Add<UISprite>();
	}

	/// <summary>A widget whose collider the code switches, sized as a button.</summary>
	public static UISprite Button(string name, GameObject parent = null, bool active = true)
	{
		UISprite _sprite = Sprite(name, parent, active);
		_sprite.gameObject.Add<BoxCollider>();
		return _sprite;
	}

	/// <summary>A button that sends a message with a fixed string to its target when clicked.</summary>
	public static GameObject Send(string name, GameObject target, string message, string value = "", GameObject parent = null, bool active = true)
	{
		GameObject _bn = Button(name, parent, active).gameObject;
		_bn.Add<BN_SendMessage_String>(b => { b._sendMessageTarget = target; b._message = message; b._value = value; });
		return _bn;
	}

	/// <summary>An object that answers TweenStart by replaying its scale tween.</summary>
	public static GameObject Pop(GameObject obj)
	{
		obj.Add<TweenScale>(t => { t.from = new Vector3(1.2f, 1.2f, 1); t.to = Vector3.one; t.enabled = false; });
		obj.Add<ObjTweenScale>(o => o._target = obj);
		return obj;
	}

	public static PreLoading Loading(string name, string scene, float delay = 0.1f)
	{
		return Obj(name).Add<PreLoading>(p => { p._sceneName = scene; p._delayTime = delay; p.enabled = false; });
	}

	public static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
	}

	public static AudioClip[] Clips(int count)
	{
		AudioClip[] _clips = new AudioClip[count];
		for(int i = 0; i < count; i++) _clips[i] = new AudioClip("Sound_" + i);
		return _clips;
	}

	public static Material[] Materials(int count)
	{
		Material[] _materials = new Material[count];
		for(int i = 0; i < count; i++) _materials[i] = new Material("Kingdom_" + i);
		return _materials;
	}

	/// <summary>A model with an animator and a skinned mesh child, as heroes, workers and monsters have.</summary>
	public static GameObject Model(string name, GameObject parent, bool active = true)
	{
		GameObject _model = Obj(name, parent, active);
		_model.Add<Animator>();
		Obj("Skin", _model).Add<SkinnedMeshRenderer>();
		return _model;
	}

	/// <summary>A short-lived effect that removes itself once shown.</summary>
	public static GameObject Fx(string name, GameObject parent = null, bool active = true)
	{
		GameObject _fx = Obj(name, parent, active);
		_fx.Add<AutoDestroy>(a => a._delayTime = 1.0f);
		return _fx;
	}

	/// <summary>A scene sound template: copies of it play once with SoundCall and remove themselves.</summary>
	public static GameObject Sound(string name, int soundNum)
	{
		GameObject _sound = Obj(name);
		_sound.Add<AudioSource>();
		_sound.Add<SoundCall>(s => { s._soundNum = soundNum; s._destroyDelay = 1.0f; s.enabled = false; });
		return _sound;
	}
}

// Stand-in for the Unity player loop (UnityEngine): the host-facing Engine that builds scenes, runs frames of simulated time, delivers input and calls the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Behaviour> _updated = new List<Behaviour>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Behaviour> _startQueue = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> _pendingOps = new List<AsyncOperation>();
		internal static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _keysNext = new HashSet<KeyCode>();
		static readonly Queue<Touch> _touches = new Queue<Touch>();
		internal static Touch? _touch;
		static string _pendingScene;
		static GameObject _prefabs, _tap, _tapNext;
		internal static bool _building, _tapping;
		static bool _inStep, _tapPending;
		internal static int _frame, _depth;
		internal static double _time;

		/// <summary>Raised on every Reset; stand-ins with static state clear it here.</summary>
		internal static event Action Resetting;
		public static event Action<LogType, string> Logged;
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> AllObjects { get { return _objects.Where(o => !o._destroyed).ToArray(); } }

		/// <summary>An inactive holder per scene: objects under it are neither found, updated nor woken.</summary>
		public static GameObject Prefabs
		{
			get
			{
				if(_prefabs == null)
				{
					_prefabs = new GameObject("Prefabs");
					_prefabs._activeSelf = false;
				}
				return _prefabs;
			}
		}

		public static void Reset(string persistentDataPath)
		{
			foreach(GameObject o in _objects)
			{
				o._destroyed = true;
				foreach(Component c in o._components) c._destroyed = true;
			}
			foreach(Coroutine c in _coroutines) c._done = true;
			_objects.Clear();
			_updated.Clear();
			_coroutines.Clear();
			_startQueue.Clear();
			_destroyQueue.Clear();
			_pendingOps.Clear();
			_keys.Clear();
			_keysNext.Clear();
			_touches.Clear();
			_touch = null;
			_pendingScene = null;
			_prefabs = _tap = _tapNext = null;
			_building = _tapping = _tapPending = _inStep = false;
			_frame = _depth = 0;
			_time = 0;
			ActiveScene = null;
			QuitRequested = false;
			Application.OpenedUrls.Clear();
			AudioListener.volume = 1f;
			if(Resetting != null) Resetting();
			PlayerPrefs.Flush();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>One frame: pending Starts, FixedUpdate, OnMouseDown, Update, coroutines, destroys, a pending scene load, PlayerPrefs flush.</summary>
		public static void Step()
		{
			if(_inStep) return;
			_inStep = true;
			try
			{
				_frame++;
				// Simulated time moves exactly 0.02 s per Step, whatever the wall clock does. For
				// example, frame 50 gives 1.0 s.
				_time = _frame * (double)FrameTime;
				_tapping = _tapPending;
				_tap = _tapNext;
				_tapPending = false;
				_tapNext = null;
				_keys.UnionWith(_keysNext);
				_keysNext.Clear();
				_touch = _touches.Count > 0 ? _touches.Dequeue() : (Touch?)null;

				RunStarts();
				// FixedUpdate runs exactly once per Step, just before Update. In Unity it runs as
				// many times as the fixed timestep fits into the frame, which can be zero or
				// several.
				foreach(Behaviour b in _updated.ToArray()) if(b._live && b._started) Dispatch(b, b._hooks.FixedUpdate);
				RaycastHit _hit;
				// OnMouseDown reaches the tapped object even when it has no collider. Unity sends
				// it only to objects that have one.
				if(Raycast(out _hit)) Message(_tap, "OnMouseDown", null, false, false);
				RunStarts();
				foreach(Behaviour b in _updated.ToArray()) if(b._live && b._started) Dispatch(b, b._hooks.Update);
				foreach(Coroutine c in _coroutines.ToArray()) if(!c._done && c.Ready) c.Advance();
				_coroutines.RemoveAll(c => c._done);
				ProcessDestroys();
				if(_pendingScene != null)
				{
					string _scene = _pendingScene;
					_pendingScene = null;
					// A scene asked for during this Step is built here, at the end of the same
					// frame. Unity finishes a LoadScene in the following frame.
					LoadNow(_scene);
				}
				_updated.RemoveAll(b => b._destroyed);
				PlayerPrefs.Flush();
			}
			finally
			{
				_inStep = false;
				_tapping = false;
				_tap = null;
				_keys.Clear();
				_touch = null;
			}
		}

		public static void Run(float seconds)
		{
			int _steps = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for(int i = 0; i < _steps && !QuitRequested; i++) Step();
		}

		public static void Tap(GameObject target)
		{
			_tapPending = true;
			_tapNext = target;
		}

		public static void PressKey(KeyCode key) { _keysNext.Add(key); }

		/// <summary>One finger from the screen's middle: Began, ten Moved frames that add up to delta, Ended, one a frame. Returns the frame count.</summary>
		public static int Drag(Vector2 delta)
		{
			Vector2 _position = new Vector2(540, 1080), _step = delta * 0.1f;
			_touches.Enqueue(new Touch { phase = TouchPhase.Began, position = _position });
			for(int i = 0; i < 10; i++)
			{
				_position += _step;
				_touches.Enqueue(new Touch { phase = TouchPhase.Moved, position = _position, deltaPosition = _step });
			}
			_touches.Enqueue(new Touch { phase = TouchPhase.Ended, position = _position });
			return _touches.Count;
		}

		public static void SetFocus(bool focus)
		{
			foreach(GameObject o in _objects.ToArray())
			{
				if(o._destroyed || !o.activeInHierarchy) continue;
				foreach(Component c in o._components.ToArray())
				{
					if(c is MonoBehaviour m && m._live) Dispatch(m, Hooks.Find(m.GetType(), "OnApplicationFocus", 1), focus);
				}
			}
		}

		public static GameObject FindAny(string name) { return _objects.FirstOrDefault(o => !o._destroyed && o.Named(name)); }

		internal static void Log(LogType type, string message)
		{
			Action<LogType, string> _handler = Logged;
			if(_handler != null) _handler(type, message);
			else if(type == LogType.Error || type == LogType.Exception) Console.Error.WriteLine(message);
		}

		// ---- scenes

		internal static void LoadScene(string name, AsyncOperation op)
		{
			if(op != null) _pendingOps.Add(op);
			// A scene asked for inside a Step or a script call waits for the end of the current or
			// next Step. Any other request is built before this call returns.
			if(_inStep || _depth > 0) _pendingScene = name;
			else LoadNow(name);
		}

		static void LoadNow(string name)
		{
			Action _build;
			if(!_scenes.TryGetValue(name, out _build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach(GameObject o in _objects.ToArray()) if(!o._destroyed && o._transform._parent == null && !o._keep) DestroyNow(o);
			_destroyQueue.RemoveAll(d => d.Key._destroyed);
			_prefabs = null;
			int _first = _objects.Count;
			_building = true;
			try { _build(); }
			catch(Exception e) { Debug.LogException(e); }
			finally { _building = false; }
			ActiveScene = name;
			foreach(GameObject o in _objects.Skip(_first).ToArray()) Refresh(o, false);
			foreach(AsyncOperation op in _pendingOps) op.isDone = true;
			_pendingOps.Clear();
			ProcessDestroys();
		}

		// ---- lifecycle

		/// <summary>Brings an object's components in line with its active state: Awake once, OnEnable/OnDisable, coroutines stop when inactive.</summary>
		internal static void Refresh(GameObject go, bool deep)
		{
			// While a scene is being built, no Awake or OnEnable runs; they come once LoadNow
			// refreshes the new objects. Unity's AddComponent wakes a script on an active object
			// at once.
			if(_building || go._destroyed) return;
			bool _on = go.activeInHierarchy;
			foreach(Component c in go._components.ToArray())
			{
				if(go._destroyed || go.activeInHierarchy != _on) return;
				if(c._destroyed) continue;
				if(_on)
				{
					if(!c._awoken)
					{
						c._awoken = true;
						Dispatch(c, c._hooks.Awake);
					}
					if(c is Behaviour b) TryEnable(b);
				}
				else if(c is Behaviour b) Disable(b);
			}
			if(!_on) foreach(Component c in go._components) if(c is MonoBehaviour m) m.StopAllCoroutines();
			if(deep) foreach(Transform t in go._transform._children.ToArray()) if(t._go._activeSelf) Refresh(t._go, true);
		}

		internal static void TryEnable(Behaviour b)
		{
			if(_building || b._live || !b._enabled || !b._awoken || b._destroyed || !b._go.activeInHierarchy) return;
			b._live = true;
			if(!b._started && !b._queued)
			{
				b._queued = true;
				_startQueue.Add(b);
			}
			Dispatch(b, b._hooks.OnEnable);
		}

		internal static void Disable(Behaviour b)
		{
			if(!b._live) return;
			b._live = false;
			Dispatch(b, b._hooks.OnDisable);
		}

		static void RunStarts()
		{
			for(int i = 0; i < _startQueue.Count; i++)
			{
				Behaviour b = _startQueue[i];
				b._queued = false;
				if(b._started || !b._live || b._destroyed) continue;
				b._started = true;
				Dispatch(b, b._hooks.Start);
			}
			_startQueue.Clear();
		}

		/// <summary>Calls a script method; an exception is logged and the frame goes on. A returned IEnumerator runs as a coroutine.</summary>
		internal static void Dispatch(Component c, MethodInfo method, params object[] args)
		{
			if(method == null) return;
			object _result = null;
			_depth++;
			try { _result = method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch(Exception e) { Debug.LogException(e); }
			finally { _depth--; }
			if(_result is IEnumerator routine && c is MonoBehaviour m) m.StartCoroutine(routine);
		}

		/// <summary>SendMessage: every MonoBehaviour of an active object with a method of that name, disabled ones too.</summary>
		internal static void Message(GameObject go, string name, object arg, bool hasArg, bool requireReceiver)
		{
			go.Check();
			if(!go.activeInHierarchy) return;
			bool _found = false;
			foreach(Component c in go._components.ToArray())
			{
				if(c._destroyed || !(c is MonoBehaviour) || !go.activeInHierarchy) continue;
				MethodInfo[] _methods = Hooks.Methods(c.GetType(), name);
				MethodInfo _method = hasArg
					? _methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, arg))
						?? _methods.FirstOrDefault(m => m.GetParameters().Length == 1) ?? _methods.FirstOrDefault()
					: _methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? _methods.FirstOrDefault();
				if(_method == null) continue;
				_found = true;
				ParameterInfo[] _parameters = _method.GetParameters();
				if(_parameters.Length == 0)
				{
					Dispatch(c, _method);
					continue;
				}
				object _value;
				if(!hasArg) Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
				else if(!Convert(arg, _parameters[0].ParameterType, out _value)) Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + "\nCalling function " + name + " with a " + arg.GetType().Name + " argument but the function requires " + _parameters[0].ParameterType.Name + ".");
				else Dispatch(c, _method, _value);
			}
			if(!_found && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool Accepts(Type type, object arg) { return arg == null ? !type.IsValueType : type.IsInstanceOfType(arg); }

		static bool Convert(object arg, Type type, out object value)
		{
			value = arg;
			if(arg == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			if(type.IsInstanceOfType(arg)) return true;
			try
			{
				value = type.IsEnum ? Enum.Parse(type, arg.ToString()) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
				return true;
			}
			catch(Exception) { return false; }
		}

		// ---- input

		internal static bool Raycast(out RaycastHit hit)
		{
			hit = default(RaycastHit);
			// This raycast uses no geometry. It hits the tapped object whenever that object is
			// active and has no disabled collider, including when it has no collider at all.
			if(!_tapping || _tap == null || !_tap.activeInHierarchy) return false; // null also when destroyed
			Collider _collider = _tap.GetComponent<Collider>();
			if(_collider != null && !_collider.enabled) return false;
			hit = new RaycastHit { collider = _collider, transform = _tap._transform, point = _tap._transform.position };
			return true;
		}

		// ---- Instantiate / Destroy

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if(original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject _source = original as GameObject ?? (original as Component)?._go;
			if(_source == null)
			{
				Object _plain = original.CloneRaw();
				_plain._name = original._name + "(Clone)";
				return _plain;
			}
			Dictionary<Object, Object> _map = new Dictionary<Object, Object>();
			bool _wasBuilding = _building;
			GameObject _copy;
			_building = true;
			try
			{
				_copy = CopyTree(_source, null, _map);
				_copy._name = _source._name + "(Clone)";
				foreach(KeyValuePair<Object, Object> pair in _map.ToArray())
				{
					if(pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, _map);
				}
				if(position.HasValue) _copy._transform.position = position.Value;
				if(rotation.HasValue) _copy._transform._rotation = rotation.Value;
			}
			finally { _building = _wasBuilding; }
			Refresh(_copy, true);
			return original is Component ? _map[original] : _copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject _go = new GameObject(source._name) { _activeSelf = source._activeSelf, _tag = source._tag };
			Transform _t = _go._transform, _s = source._transform;
			map[source] = _go;
			map[_s] = _t;
			_t._localPosition = _s._localPosition;
			_t._localScale = _s._localScale;
			_t._rotation = _s._rotation;
			_t.SetParentRaw(parent);
			foreach(Component c in source._components)
			{
				if(c is Transform || c._destroyed) continue;
				Component _new = (Component)Activator.CreateInstance(c.GetType(), true);
				_go.Attach(_new);
				map[c] = _new;
			}
			foreach(Transform child in _s._children.ToArray()) if(!child._go._destroyed) CopyTree(child._go, _t, map);
			return _go;
		}

		static readonly Type[] _engineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if(from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
			for(Type t = from.GetType(); Array.IndexOf(_engineBases, t) < 0; t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied, private and non-serialized ones too. Unity's
					// Instantiate copies only serialized fields. Arrays and List<T> values get new
					// copies, while other reference values, such as a dictionary, end up shared by
					// the original and the clone.
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		// References into the copied tree point to the copies; arrays and lists are copied.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object _ref = value as Object;
			if(!(_ref is null)) return map.TryGetValue(_ref, out Object mapped) ? mapped : _ref;
			if(value is Array a)
			{
				Array _array = (Array)a.Clone();
				if(a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
				{
					for(int i = 0; i < a.Length; i++) _array.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return _array;
			}
			if(value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList _list = (IList)Activator.CreateInstance(value.GetType());
				foreach(object e in list) _list.Add(CopyValue(e, map));
				return _list;
			}
			return value;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if(obj is null || obj._destroyed) return;
			_destroyQueue.Add(new KeyValuePair<Object, double>(obj, _time + t));
		}

		static void ProcessDestroys()
		{
			for(int i = 0; i < _destroyQueue.Count; i++)
			{
				if(_destroyQueue[i].Value > _time + 1e-6) continue;
				Object _obj = _destroyQueue[i].Key;
				_destroyQueue.RemoveAt(i--);
				DestroyNow(_obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if(obj._destroyed) return;
			GameObject _go = obj as GameObject;
			Component _component = obj as Component;
			if(_go != null)
			{
				foreach(Transform child in _go._transform._children.ToArray()) DestroyNow(child._go);
				foreach(Component c in _go._components.ToArray()) if(c is Behaviour b) Disable(b);
				foreach(Component c in _go._components.ToArray()) DestroyComponent(c);
				_go._destroyed = true;
				_go._transform.SetParentRaw(null);
				_objects.Remove(_go);
			}
			else if(_component != null && !(_component is Transform))
			{
				if(_component is Behaviour b) Disable(b);
				DestroyComponent(_component);
				_component._go._components.Remove(_component);
			}
			else obj._destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if(c is MonoBehaviour m) m.StopAllCoroutines();
			if(c._awoken) Dispatch(c, c._hooks.OnDestroy);
			c._destroyed = true;
		}

		internal static void Keep(Object target)
		{
			GameObject _go = target as GameObject ?? (target as Component)?._go;
			if(_go != null) _go._transform.root._go._keep = true;
		}
	}

	/// <summary>The message methods of a script type, found by name on the type and its bases, private ones too.</summary>
	internal sealed class Hooks
	{
		static readonly Dictionary<Type, Hooks> _byType = new Dictionary<Type, Hooks>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> _methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
		internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy;

		internal static Hooks For(Type type)
		{
			Hooks _hooks;
			if(_byType.TryGetValue(type, out _hooks)) return _hooks;
			_hooks = new Hooks
			{
				Awake = Find(type, "Awake", 0), OnEnable = Find(type, "OnEnable", 0), Start = Find(type, "Start", 0),
				Update = Find(type, "Update", 0), FixedUpdate = Find(type, "FixedUpdate", 0),
				OnDisable = Find(type, "OnDisable", 0), OnDestroy = Find(type, "OnDestroy", 0),
			};
			return _byType[type] = _hooks;
		}

		internal static MethodInfo Find(Type type, string name, int parameters)
		{
			return Array.Find(Methods(type, name), m => m.GetParameters().Length == parameters);
		}

		internal static MethodInfo[] Methods(Type type, string name)
		{
			Tuple<Type, string> _key = Tuple.Create(type, name);
			MethodInfo[] _found;
			if(_methods.TryGetValue(_key, out _found)) return _found;
			List<MethodInfo> _list = new List<MethodInfo>();
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) _list.Add(m);
				}
			}
			return _methods[_key] = _list.ToArray();
		}
	}
}

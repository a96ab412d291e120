// Stand-in for Unity's scene object model (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool _aNull = a is null || a._destroyed, _bNull = b is null || b._destroyed;
			return _aNull || _bNull ? _aNull && _bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o._destroyed; }
		public override bool Equals(object other) { return other is Object o ? this == o : other is null && _destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Engine.Keep(target); }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal readonly Transform _transform;
		internal bool _activeSelf = true, _keep;
		internal string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			_name = name;
			_transform = new Transform();
			Attach(_transform);
			Engine._objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for(Transform t = _transform; t != null; t = t._parent) if(!t._go._activeSelf) return false;
				return true;
			}
		}
		public bool CompareTag(string tag) { return _tag == tag; }

		public void SetActive(bool value)
		{
			Check();
			if(_activeSelf == value) return;
			_activeSelf = value;
			Engine.Refresh(this, true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Check();
			Component _component = (Component)Activator.CreateInstance(type, true);
			Attach(_component);
			Engine.Refresh(this, false);
			return _component;
		}
		internal void Attach(Component c)
		{
			c._go = this;
			c._hooks = Hooks.For(c.GetType());
			_components.Add(c);
			if(c is Behaviour b && (c._hooks.Update != null || c._hooks.FixedUpdate != null)) Engine._updated.Add(b);
		}

		public T GetComponent<T>()
		{
			Check();
			foreach(Component c in _components) if(!c._destroyed && c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			Check();
			return _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
		}
		public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if(activeInHierarchy)
			{
				foreach(Component c in _components) if(!c._destroyed && c is T t) return t;
			}
			foreach(Transform child in _transform._children)
			{
				T _found = child._go.GetComponentInChildren<T>();
				if(_found != null) return _found;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { Engine.Message(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Engine.Message(this, methodName, value, true, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Message(this, methodName, value, true, options == SendMessageOptions.RequireReceiver);
		}

		/// <summary>The first active object of that name; a name with '/' is a path, PARENT/CHILD.</summary>
		public static GameObject Find(string name)
		{
			return Engine._objects.FirstOrDefault(o => !o._destroyed && o.Named(name) && o.activeInHierarchy);
		}

		internal bool Named(string path)
		{
			if(path.IndexOf('/') < 0) return _name == path;
			Transform t = _transform;
			foreach(string part in path.Split('/').Reverse())
			{
				if(t == null || t._go._name != part) return false;
				t = t._parent;
			}
			return true;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine._objects.Where(o => !o._destroyed && o._tag == tag && o.activeInHierarchy).ToArray();
		}

		internal void Check()
		{
			if(_destroyed) throw new MissingReferenceException("The object of type 'GameObject' (" + _name + ") has been destroyed but you are still trying to access it.");
		}
	}

	public class Component : Object
	{
		internal GameObject _go;
		internal Hooks _hooks;
		internal bool _awoken;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go._transform; } }
		public override string name { get { return _go._name; } set { _go._name = value; } }
		public string tag { get { return _go._tag; } set { _go._tag = value; } }
		public bool CompareTag(string tag) { return _go._tag == tag; }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }
	}

	// Positions add up along the parents; rotation and scale do not change positions here.
	public class Transform : Component
	{
		internal Vector3 _localPosition, _localScale = Vector3.one, _lookAt;
		internal Quaternion _rotation = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		internal Transform() { }

		// Like Unity, a new parent keeps the world position.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 _world = position;
				SetParentRaw(value);
				position = _world;
				Engine.Refresh(_go, true);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			if(_parent != null) _parent._children.Remove(this);
			_parent = p;
			if(p != null) p._children.Add(this);
		}
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		/// <summary>
		/// The rotation is stored as given, with no parent rotation combined in, while Unity's
		/// rotation is the world rotation built from the whole parent chain.
		/// </summary>
		public Quaternion rotation { get { return _rotation; } set { _rotation = value; } }
		public Transform root { get { Transform t = this; while(t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		/// <summary>
		/// Only the target point is recorded here and the rotation is left unchanged, unlike Unity,
		/// where LookAt turns the transform to face the target.
		/// </summary>
		public void LookAt(Transform target) { _lookAt = target.position; }
		public void LookAt(Vector3 worldPosition) { _lookAt = worldPosition; }
		/// <summary>
		/// The vector is added to the local position exactly as given, while Unity's Translate in
		/// its default Space.Self first turns the vector by the transform's rotation.
		/// </summary>
		public void Translate(Vector3 translation) { _localPosition += translation; }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, _live, _started, _queued;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if(_enabled == value) return;
				_enabled = value;
				if(value) Engine.TryEnable(this);
				else Engine.Disable(this);
			}
		}
		public bool isActiveAndEnabled { get { return _live; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(_destroyed || routine == null) return null;
			if(!_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + _go._name + "' is inactive!");
				return null;
			}
			if(_coroutines.Count > 32) _coroutines.RemoveAll(c => c._done);
			Coroutine _coroutine = new Coroutine(this, routine);
			_coroutines.Add(_coroutine);
			Engine._coroutines.Add(_coroutine);
			_coroutine.Advance();
			return _coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach(Coroutine c in _coroutines) c._done = true;
			_coroutines.Clear();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress here is only 0 before the operation is done and 1 after it, while Unity reports
		/// values in between as the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	// Runs a routine on simulated time: resumes on null (next frame), WaitForSeconds, a nested routine,
	// another Coroutine, an AsyncOperation or a WWW (already done, so next frame).
	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour _owner;
		internal bool _done;
		object _wait;
		int _frame;
		double _until;
		List<Coroutine> _waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if(_wait is AsyncOperation a) return a.isDone;
				if(_wait is Coroutine) return false;
				if(_wait is WaitForSeconds) return Engine._time >= _until - 1e-6 && Engine._frame > _frame;
				return Engine._frame > _frame;
			}
		}

		internal void Advance()
		{
			while(!_done)
			{
				IEnumerator _top = _stack.Peek();
				bool _more;
				Engine._depth++;
				try { _more = _top.MoveNext(); }
				catch(Exception e)
				{
					Debug.LogException(e);
					_done = true;
					return;
				}
				finally { Engine._depth--; }
				if(_done) return;
				if(!_more)
				{
					_stack.Pop();
					if(_stack.Count == 0)
					{
						Finish();
						return;
					}
					continue;
				}
				object _yielded = _top.Current;
				if(_yielded is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				if(_yielded is Coroutine c)
				{
					if(c._done) continue;
					(c._waiters ?? (c._waiters = new List<Coroutine>())).Add(this);
				}
				_wait = _yielded;
				_frame = Engine._frame;
				if(_yielded is WaitForSeconds w) _until = Engine._time + w._seconds;
				return;
			}
		}

		void Finish()
		{
			_done = true;
			List<Coroutine> _list = _waiters;
			_waiters = null;
			if(_list == null) return;
			foreach(Coroutine w in _list) if(!w._done && w._wait == this) w.Advance();
		}
	}
}

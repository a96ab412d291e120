// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, Physics, colliders, renderers, audio, animation, TextMesh and the blank asset placeholders.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>The screen's shape (a 1080x2160 phone) until set.</summary>
		public float aspect = 0.5f;

		/// <summary>The first enabled Camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject o in Engine._objects)
				{
					if(o._destroyed || o._tag != "MainCamera" || !o.activeInHierarchy) continue;
					Camera _camera = o.GetComponent<Camera>();
					if(_camera != null && _camera.enabled) return _camera;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, Vector3.forward); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform;
		public Vector3 point;
	}

	/// <summary>No geometry: a ray hits the object that Engine.Tap names for this frame.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Engine.Raycast(out hitInfo); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		public Material(string name) { _name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { _name = name; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
		public override string ToString() { return text; }
	}

	/// <summary>Plays nothing: remembers the clip, counts plays; an enabled one with a clip starts when its object becomes active.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public int playCount;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if(!_live)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			isPlaying = true;
			playCount++;
		}

		public void Stop() { isPlaying = false; }

		void OnEnable()
		{
			if(playOnAwake && clip != null) Play();
		}

		void OnDisable() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	/// <summary>Remembers the state last played.</summary>
	public class Animator : Behaviour
	{
		public string playing;

		public void Play(string stateName) { playing = stateName; }
	}

	/// <summary>Remembers the clip last played.</summary>
	public class Animation : Behaviour
	{
		public string playing;

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}

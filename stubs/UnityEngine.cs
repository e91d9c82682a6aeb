// Stand-in for the Unity engine: only the members that the level's scripts, the example and the
// tests call, and the player loop (Host) that runs them frame by frame. Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return a ? ReferenceEquals (a, b) : !b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Unlike Unity, which copies the original's components and children, this stub makes a
		/// new, active, empty object named after it plus (Clone).
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject (original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy (Object obj)
		{
			// Unity destroys at the end of the frame; in this stub the object counts as null at
			// once, and a GameObject leaves the scene list at once.
			obj.destroyed = true;
			Host.objects.Remove (obj as GameObject);
		}
	}

	public class GameObject : Object {

		readonly List<Component> components = new List<Component> ();
		bool active = true;

		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// Unity also sends OnEnable or OnDisable here; this stub only flips the flag.
			active = value;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T) AddComponent (typeof (T));
		}

		public Component AddComponent (System.Type type)
		{
			// Unity sends Awake as soon as a component is added to an active object; in this stub
			// Awake waits for the next Host.Frame.
			Component c = (Component) System.Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public void SendMessage (string methodName, object value)
		{
			foreach (Component c in GetComponents<Component> ())
				c.Send (methodName, value);
		}

		public static GameObject Find (string name)
		{
			return Host.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public bool CompareTag (string tag)
		{
			return gameObject.tag == tag;
		}

		// Calls a message such as Awake or OnTriggerEnter where this component has it, public or not.
		internal void Send (string method, params object[] args)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters ().Length == args.Length)
				m.Invoke (this, args);
		}
	}

	public class Transform : Component {

		readonly List<Transform> children = new List<Transform> ();

		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Transform parent { get; private set; }
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void SetParent (Transform p)
		{
			// Unlike Unity, the old parent keeps this transform in its child list.
			parent = p;
			if (p)
				p.children.Add (this);
		}
	}

	public class MonoBehaviour : Component {

		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine { owner = this, body = routine };
			Host.routines.Add (r);
			r.Next ();
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	class Routine {

		internal MonoBehaviour owner;
		internal IEnumerator body;
		float wake;
		int frame;

		internal void Step ()
		{
			if (!owner.gameObject.activeInHierarchy)
				Host.routines.Remove (this);
			else if (Time.time >= wake && frame != Host.frame)
				Next ();
		}

		internal void Next ()
		{
			if (!body.MoveNext ())
			{
				Host.routines.Remove (this);
				return;
			}
			WaitForSeconds w = body.Current as WaitForSeconds;
			wake = w != null ? Time.time + w.seconds : 0;
			frame = Host.frame;
		}
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {

		public float x, y, z, w;
	}

	public class Collider : Component {
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class AudioSource : Component {

		public void Play ()
		{
			Debug.Log ("sound: " + name);
		}
	}

	public class NavMeshAgent : Component {

		public float baseOffset;
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {

		public static bool GetKeyDown (KeyCode key)
		{
			return Host.pressed.Contains (key);
		}
	}

	public static class Time {

		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	public static class Random {

		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class PlayerPrefs {

		public static int GetInt (string key, int defaultValue = 0)
		{
			object value;
			// Prefs live in memory only, unlike Unity, which keeps them between runs.
			return Host.prefs.TryGetValue (key, out value) && value is int ? (int) value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Host.prefs [key] = value;
		}

		public static void SetString (string key, string value)
		{
			Host.prefs [key] = value;
		}

		public static void DeleteAll ()
		{
			Host.prefs.Clear ();
		}
	}

	public static class Debug {

		public static void Log (object message)
		{
			System.Console.WriteLine (message);
		}
	}

	public static class Handheld {

		public static void Vibrate ()
		{
			Debug.Log ("vibrate");
		}
	}

	public static class Profiler {

		public static int maxNumberOfSamplesPerFrame;
	}

	public static class Application {

		public static string loadedLevelName;

		public static void LoadLevel (string name)
		{
			SceneManagement.SceneManager.LoadScene (name);
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("open url: " + url);
		}
	}

	// The host's part, not Unity's API: the scene's objects, saved prefs, frames, keys and the scene
	// load that the scripts ask for.
	public static class Host {

		const float frameLength = 0.02f;

		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static string loadRequest;

		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		internal static int frame;

		// Each frame: Awake, then Start, once each, then Update on active behaviours, then due routines.
		public static void Frame ()
		{
			frame++;
			Time.deltaTime = frameLength * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awoken))
			{
				b.awoken = true;
				b.Send ("Awake");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started))
			{
				b.started = true;
				b.Send ("Start");
			}
			foreach (MonoBehaviour b in Behaviours ())
				b.Send ("Update");
			foreach (Routine r in routines.ToArray ())
				r.Step ();
			pressed.Clear ();
		}

		public static void Run (float seconds)
		{
			for (double n = System.Math.Round (seconds / frameLength); n > 0; n--)
				Frame ();
		}

		public static void Press (KeyCode key)
		{
			pressed.Add (key);
			Frame ();
		}

		// Unloads the scene; the prefs stay.
		public static void Reset ()
		{
			objects.Clear ();
			routines.Clear ();
			loadRequest = null;
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {

		public string text;
	}

	public class Image : Component {

		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		public static void LoadScene (string sceneName)
		{
			Debug.Log ("load scene: " + sceneName);
			// Unity replaces the scene at the next frame; this stub only logs the name and records
			// it for the host, unloading nothing.
			Host.loadRequest = sceneName;
		}
	}
}

namespace UnityEngine.Advertisements {
}

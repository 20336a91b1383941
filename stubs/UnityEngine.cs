// A stand-in for the Unity engine, not the engine itself: only the members that the scripts and the
// example call, and a plain frame loop (Engine.Frame) in place of the player. Nothing is drawn and
// contacts are not detected: the example reports them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	// Kept as its Euler angles; nothing here turns it.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
		public static Quaternion Euler (Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public class HideInInspector : Attribute {}

	public enum KeyCode { Escape }

	public enum RuntimePlatform { LinuxPlayer, Android }

	public class Object {
		public string name;

		// The object, or a component's GameObject, leaves the scene at the end of the frame t seconds later.
		public static void Destroy (Object obj, float t = 0f) {
			// Given a component, this removes its whole GameObject, where Unity destroys only that
			// component; the delay is rounded to frames of 0.02 s, so 2 s is 100 frames.
			GameObject o = obj as GameObject ?? ((Component)obj).gameObject;
			Engine.destroys.Add(Tuple.Create(o, Engine.iFrame + (int)Math.Round(t * 50)));
		}

		/// <summary>
		/// The clone is always active, even from an inactive prefab, where Unity's clone keeps the
		/// original's active state; its components other than Transform are shallow copies, and
		/// Awake runs on it.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject o = (GameObject)original, c = new GameObject(o.name + "(Clone)");
			c.tag = o.tag;
			foreach (Component k in o.components.Skip(1))
				c.Attach(k.Copy());
			c.transform.position = position;
			c.transform.rotation = rotation;
			c.SendMessage("Awake");
			return c;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool bActive = true;
		public string tag = "Untagged";

		public GameObject (string name) {
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		internal Component Attach (Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent (Type type) {
			Component c = Attach((Component)Activator.CreateInstance(type));
			if (bActive)
				Engine.Call(c, "Awake", null);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public void SetActive (bool value) { bActive = value; }
		public bool activeSelf { get { return bActive; } }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault(o => o.bActive && o.name == name); }

		// Calls the method, private ones too, on each script of the object.
		public void SendMessage (string methodName, object value = null) {
			// A method that no script has is skipped silently, where Unity by default logs an
			// error for a message with no receiver.
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal Component Copy () {
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour)
				((MonoBehaviour)c).bStarted = false;
			return c;
		}

		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return gameObject.GetComponent<ParticleSystem>(); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool bStarted;

		public static void print (object message) { Console.WriteLine(message); }

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invoke { script = this, sMethod = methodName, iNext = Engine.iFrame + (int)Math.Round(time * 50), iRate = (int)Math.Round(repeatRate * 50) });
		}

		public void CancelInvoke () { Engine.invokes.RemoveAll(i => i.script == this); }
	}

	// There is no hierarchy: every object is its own root.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform root { get { return this; } }
	}

	public class Renderer : Behaviour {
		public string sortingLayerName = "Default";
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public bool HitTest (Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class Collider2D : Behaviour {}

	public class Collision2D {
		public Collider2D collider;
	}

	public class Animator : Behaviour {
		public float speed = 1f;
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Console.WriteLine("sound " + clip.name); }
	}

	public class ParticleSystem : Component {
		public void Play () { Console.WriteLine("particles " + gameObject.name); }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f;

		// Every body has a mass of 1.
		public void AddForce (Vector2 force) {
			velocity.x += force.x * Engine.fStep;
			velocity.y += force.y * Engine.fStep;
		}
	}

	// What the example pressed, for the one frame that it runs next.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool bMouseDown, bEscape;
		public static bool GetMouseButtonDown (int button) { return button == 0 && bMouseDown; }
		public static bool GetKey (KeyCode key) { return key == KeyCode.Escape && bEscape; }
	}

	public static class Application {
		public static RuntimePlatform platform;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel (int index) { Engine.iLoad = index; }
		public static void OpenURL (string url) { Console.WriteLine("open URL " + url); }
		public static void Quit () { Console.WriteLine("quit"); Engine.bQuit = true; }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Time {
		public static float time { get { return Engine.iFrame / 50f; } }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static void SetInt (string key, int value) { values[key] = value; }
		public static int GetInt (string key) { int i; return values.TryGetValue(key, out i) ? i : 0; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>
		/// The maximum is never returned, where Unity's float Range includes it.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	// The player's part: a launch, and the frame loop of 0.02 s.
	public static class Engine {
		internal class Invoke { public MonoBehaviour script; public string sMethod; public int iNext, iRate; }

		public const float fStep = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		public static bool bQuit;
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static List<Tuple<GameObject, int>> destroys = new List<Tuple<GameObject, int>>();
		internal static int iFrame, iLoad = -1;
		static Action<int> build;

		// Starts at level 0 with the time at 0 and runs the first frame.
		public static void Launch (Action<int> levelBuilder) {
			build = levelBuilder;
			bQuit = false;
			iFrame = 0;
			Application.LoadLevel(0);
			Frame();
		}

		public static void Frame () {
			if (iLoad >= 0)
			{
				objects.Clear();
				invokes.Clear();
				destroys.Clear();
				Application.loadedLevel = iLoad;
				iLoad = -1;
				build(Application.loadedLevel);
			}
			foreach (MonoBehaviour b in Scripts().Where(b => !b.bStarted))
				Call(b, "Start", null);
			// Bodies move before FixedUpdate and once per frame, where Unity runs FixedUpdate
			// ahead of its physics step and at a fixed rate apart from the frame rate.
			foreach (Rigidbody2D r in objects.Where(o => o.bActive).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToArray())
			{
				r.velocity.y -= 9.81f * r.gravityScale * fStep;
				r.transform.position.x += r.velocity.x * fStep;
				r.transform.position.y += r.velocity.y * fStep;
			}
			foreach (string sMethod in new[] { "FixedUpdate", "Update", "OnGUI" })
				foreach (MonoBehaviour b in Scripts().Where(b => b.bStarted))
					Call(b, sMethod, null);
			foreach (Invoke i in invokes.Where(i => i.iNext <= iFrame).ToArray())
			{
				i.iNext += i.iRate;
				Call(i.script, i.sMethod, null);
			}
			foreach (var d in destroys.Where(d => d.Item2 <= iFrame).ToArray())
			{
				objects.Remove(d.Item1);
				invokes.RemoveAll(i => i.script.gameObject == d.Item1);
				destroys.Remove(d);
			}
			iFrame++;
			Input.bMouseDown = Input.bEscape = false;
		}

		static MonoBehaviour[] Scripts () {
			return objects.Where(o => o.bActive).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		// A script not yet started starts before any message but Awake, as it would before a contact.
		internal static void Call (Component c, string sMethod, object value) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !c.gameObject.bActive)
				return;
			if (!b.bStarted && sMethod != "Awake")
			{
				b.bStarted = true;
				if (sMethod != "Start")
					Call(b, "Start", null);
			}
			MethodInfo m = c.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}

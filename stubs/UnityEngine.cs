// Stand-in for the Unity engine's API (UnityEngine): only the members that the scripts in src/ and
// the start in example/ call. It keeps the state that the scripts read back; example/ runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public struct Quaternion { }

	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero { get { return new Vector2 (); } }
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public class GameObject
	{
		// The loaded scene's objects; the start empties it when it loads another scene.
		public static List<GameObject> scene = new List<GameObject> ();

		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = (Transform)AddComponent (typeof (Transform));
			scene.Add (this);
		}

		public Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component { return (T)components.Find (c => c is T); }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public static GameObject Find (string name) { return scene.Find (o => o.name == name && o.activeInHierarchy); }
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		// No rotation is simulated, so up stays the world's up.
		public Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public Transform parent;
		readonly List<Transform> children = new List<Transform> ();

		public void SetParent (Transform value) { parent = value; value.children.Add (this); }
		public Transform GetChild (int index) { return children [index]; }
		public int childCount { get { return children.Count; } }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { GameObject o = GameObject.scene.Find (c => c.tag == "MainCamera"); return o == null ? null : o.GetComponent<Camera> (); } }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void Stop () { isPlaying = false; }
	}

	public class Renderer : Component { public bool enabled = true; }

	public class Collider2D : Behaviour { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		// Forces added since the last physics step, which the start applies and clears.
		public Vector2 force;
		public void AddForceAtPosition (Vector2 force, Vector2 position) { this.force = new Vector2 (this.force.x + force.x, this.force.y + force.y); }
	}

	public static class Input
	{
		// Keys released in this frame, set by the start for one frame.
		public static HashSet<KeyCode> released = new HashSet<KeyCode> ();
		public static bool GetKeyUp (KeyCode key) { return released.Contains (key); }
	}

	public static class Application
	{
		public static int targetFrameRate = 30;
		// A scene asked for, loaded by the start at the end of the frame; -1 when none.
		public static int levelToLoad = -1;
		public static bool quitting;
		public static void LoadLevel (int index) { levelToLoad = index; }
		public static void Quit () { quitting = true; }
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1f;
	}

	public static class PlayerPrefs
	{
		public const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, float> values = new Dictionary<string, float> ();

		// Reads the file that Save wrote, as the game does when it starts.
		public static void Load ()
		{
			values.Clear ();
			if (File.Exists (FILE)) {
				foreach (string line in File.ReadAllLines (FILE)) {
					string[] pair = line.Split ('\t');
					values [pair [0]] = float.Parse (pair [1], CultureInfo.InvariantCulture);
				}
			}
		}

		public static float GetFloat (string key, float defaultValue) { float value; return values.TryGetValue (key, out value) ? value : defaultValue; }
		public static void SetFloat (string key, float value) { values [key] = value; }

		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, float> pair in values) {
				lines.Add (pair.Key + "\t" + pair.Value.ToString ("R", CultureInfo.InvariantCulture));
			}
			File.WriteAllLines (FILE, lines);
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour { }

	public class Image : Behaviour { }

	public class Text : Behaviour { public string text = ""; }

	public class Slider : Behaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		float m_value;
		public float value { get { return m_value; } set { m_value = Math.Clamp (value, minValue, maxValue); } }
	}
}

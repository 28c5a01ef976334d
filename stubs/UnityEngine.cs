// Stand-in for the Unity engine: the members the game calls, and the player's frame loop
// (Awake, Start, Update, coroutines, tweens, scene loading) that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Removes at once, where Unity destroys at the end of the frame; a GameObject's children
		/// stay listed here, while Unity destroys them too.
		/// </summary>
		public static void Destroy (Object o)
		{
			if (o is Component c) {
				c.gameObject.components.Remove (c);
			} else {
				Player.objects.Remove ((GameObject)o);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Later steps run one per frame whatever they yield, while Unity waits on the yielded
		/// instruction, such as WaitForSeconds.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				Player.routines.Add (routine);
			}
		}

		internal void Call (string method, object value = null)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Player.objects.Add (this);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			(c as MonoBehaviour)?.Call ("Awake");
			return c;
		}

		/// <summary>
		/// A method that no component has is ignored here, whereas Unity's default SendMessage logs
		/// an error.
		/// </summary>
		public void SendMessage (string method, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) {
				b.Call (method, value);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Transform parent;
	}

	public struct Vector3
	{
		public static readonly Vector3 zero = new Vector3 (0, 0);
		public static readonly Vector3 one = new Vector3 (1, 1, 1);
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public static readonly Color white = new Color (1, 1, 1, 1);
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Material
	{
		public Color color;
	}

	// Animations are not played here.
	public class Animator : MonoBehaviour
	{
		public void SetBool (string name, bool value)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Mathf
	{
		public static float Clamp01 (float value)
		{
			return Math.Clamp (value, 0f, 1f);
		}

		public static float SmoothStep (float from, float to, float t)
		{
			t = Clamp01 (t);
			t = t * t * (3 - 2 * t);
			return from + (to - from) * t;
		}

		public static int Clamp (int value, int min, int max)
		{
			return Math.Clamp (value, min, max);
		}

		public static int RoundToInt (float f)
		{
			return (int)Math.Round (f);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed per frame, whereas Unity measures each frame.
		/// </summary>
		public static float deltaTime = 0.05f;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held only in memory for the process, unlike Unity, which saves these values to disk.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue)
		{
			return values.TryGetValue (key, out int v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}
	}

	public enum RuntimePlatform
	{
		Android
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void LoadLevel (string name)
		{
			Player.next = name;
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("open " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			Player.quit = true;
		}
	}

	public static class Screen
	{
		public static int height = 720;
	}

	public static class Input
	{
		public static bool GetKey (KeyCode key)
		{
			return Player.key == key;
		}
	}

	// The engine player: the start registers the scene builders and runs frames.
	public static class Player
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<IEnumerator> routines = new List<IEnumerator> ();
		public static string scene, next;
		public static bool quit;
		public static KeyCode? key;

		public static void Frame ()
		{
			if (next != null) {
				scene = next;
				next = null;
				objects.Clear ();
				routines.Clear ();
				LeanTween.tweens.Clear ();
				scenes [scene] ();
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started)) {
				b.Call ("Update");
			}
			foreach (IEnumerator r in routines.ToList ()) {
				if (!r.MoveNext ()) {
					routines.Remove (r);
				}
			}
			LeanTween.Tick (Time.deltaTime);
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}
	}
}

// Stand-in for Unity's engine assembly (UnityEngine and UnityEngine.SceneManagement), written from
// the game's scripts: not the engine, and nothing is drawn. It keeps the loaded scene's objects and
// components, moves transforms, counts fixed frames, takes the touches that a host sets, keeps
// PlayerPrefs in memory, loads blank placeholders for the missing art, signs in at once, and runs one
// frame of the player loop for each PlayerLoop.RunFrame call.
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

		public static implicit operator bool (Object exists) => exists != null;

		/// <summary>
		/// Copies an object with its transform hierarchy into the scene, as Unity copies a prefab.
		/// </summary>
		public static GameObject Instantiate (GameObject original) => original.Clone (original.name + "(Clone)");

		/// <summary>
		/// Takes a game object off its parent, and it and its children out of the scene.
		/// </summary>
		public static void Destroy (Object obj)
		{
			var gameObject = (GameObject)obj;
			gameObject.transform.SetParent (null);
			gameObject.Remove ();
		}

		/// <summary>
		/// The components of type T on the active objects of the scene.
		/// </summary>
		public static T [] FindObjectsOfType<T> () => GameObject.scene.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			scene.Add (this);
		}

		public Transform transform => (Transform)components [0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => active = value;

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T [] GetComponents<T> () => components.OfType<T> ().ToArray ();

		public static GameObject Find (string name) => scene.Find (g => g.name == name && g.activeInHierarchy);

		internal GameObject Clone (string cloneName)
		{
			var copy = new GameObject (cloneName) { active = active };
			copy.components.AddRange (components.Skip (1).Select (c => c.CopyTo (copy)));
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (var child in transform.children) {
				child.gameObject.Clone (child.gameObject.name).transform.SetParent (copy.transform, false);
			}
			return copy;
		}

		internal void Remove ()
		{
			scene.Remove (this);
			transform.children.ForEach (child => child.gameObject.Remove ());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T [] GetComponents<T> () => gameObject.GetComponents<T> ();

		internal Component CopyTo (GameObject owner)
		{
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	/// <summary>
	/// Positions follow the parent chain by translation only: rotation and scale do not move children.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; } = new Vector3 (1, 1, 1);

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform GetChild (int index) => children [index];

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			var world = position;
			parent?.children.Remove (this);
			parent = newParent;
			parent?.children.Add (this);
			if (worldPositionStays) {
				position = world;
			}
		}

		public void Translate (Vector3 translation) => localPosition += translation;
		public void Rotate (Vector3 eulers) => rotation = new Quaternion { eulerAngles = rotation.eulerAngles + eulers };
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public void Set (float newX, float newY, float newZ) => this = new Vector3 (newX, newY, newZ);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	/// <summary>
	/// Holds a rotation as its euler angles in degrees.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		/// <summary>
		/// Takes the four components; the angles are exact for a turn about one axis, the only kind
		/// that the scripts make.
		/// </summary>
		public void Set (float newX, float newY, float newZ, float newW)
		{
			float Angle (float axis) => 2 * MathF.Atan2 (axis, newW) * 180 / MathF.PI;
			eulerAngles = new Vector3 (Angle (newX), Angle (newY), Angle (newZ));
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Animator : Component
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) => bools [name] = value;
		public bool GetBool (string name) => bools.GetValueOrDefault (name);
	}

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound: " + clip.name);
	}

	/// <summary>
	/// A box of this size around its object's position; the player loop reports new contacts.
	/// </summary>
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2 (1, 1);

		internal bool Overlaps (Collider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs (a.x - b.x) * 2 < size.x + other.size.x && Math.Abs (a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the named method of this behaviour up to its first yield, then one step a frame.
		/// </summary>
		public void StartCoroutine (string methodName, object value)
		{
			var routine = (IEnumerator)PlayerLoop.Send (this, methodName, value);
			if (routine.MoveNext ()) {
				PlayerLoop.routines.Add ((this, methodName, routine));
			}
		}

		public void StopCoroutine (string methodName) => PlayerLoop.routines.RemoveAll (r => r.owner == this && r.name == methodName);
	}

	/// <summary>
	/// The loop that Unity runs around the scripts; a host calls RunFrame once a frame.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<(MonoBehaviour owner, string name, IEnumerator routine)> routines = new List<(MonoBehaviour, string, IEnumerator)> ();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();

		public static void RunFrame ()
		{
			var behaviours = Object.FindObjectsOfType<MonoBehaviour> ();
			foreach (var behaviour in behaviours.Where (started.Add)) {
				Send (behaviour, "Start");
			}
			foreach (var behaviour in behaviours) {
				Send (behaviour, "Update");
			}
			var colliders = Object.FindObjectsOfType<Collider2D> ();
			var touching = new HashSet<(Collider2D, Collider2D)> ();
			foreach (var a in colliders) {
				foreach (var b in colliders.Where (b => b != a && a.Overlaps (b))) {
					if (touching.Add ((a, b)) && !contacts.Contains ((a, b))) {
						foreach (var behaviour in a.GetComponents<MonoBehaviour> ()) {
							Send (behaviour, "OnTriggerEnter2D", b);
						}
					}
				}
			}
			contacts = touching;
			foreach (var routine in routines.ToList ()) {
				if (!behaviours.Contains (routine.owner) || !routine.routine.MoveNext ()) {
					routines.Remove (routine);
				}
			}
			foreach (var behaviour in behaviours) {
				Send (behaviour, "OnGUI");
			}
		}

		/// <summary>
		/// Calls a message method by name, private or public, where the behaviour has one.
		/// </summary>
		internal static object Send (MonoBehaviour target, string method, params object [] args) =>
			target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// Every frame is a fixed step of 0.02 seconds, scaled.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>
		/// The touches of the current frame, set by the host.
		/// </summary>
		public static Touch [] touches = new Touch [0];

		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches [index];
	}

	public static class Screen
	{
		public static int height = 1920;
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static void InitState (int seed) => generator = new System.Random (seed);
		public static int Range (int min, int max) => generator.Next (min, max);
	}

	public static class Mathf
	{
		public static float Sign (float f) => f >= 0 ? 1 : -1;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
	}

	/// <summary>
	/// Kept in memory for the life of the process, so values outlive scene loads.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) => values.GetValueOrDefault (key) is int value ? value : defaultValue;
		public static float GetFloat (string key, float defaultValue = 0) => values.GetValueOrDefault (key) is float value ? value : defaultValue;
		public static void SetInt (string key, int value) => values [key] = value;
		public static void SetFloat (string key, float value) => values [key] = value;
		public static void DeleteAll () => values.Clear ();
	}

	/// <summary>
	/// The game's art is missing: a load gives a blank placeholder named after its path.
	/// </summary>
	public static class Resources
	{
		public static Object Load (string path, Type systemTypeInstance)
		{
			var placeholder = (Object)Activator.CreateInstance (systemTypeInstance);
			placeholder.name = path;
			return placeholder;
		}
	}

	public class LocalUser
	{
		public bool authenticated;

		/// <summary>
		/// Sign-in always succeeds.
		/// </summary>
		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine ("signed in");
			callback (true);
		}
	}

	/// <summary>
	/// The social platform that Play Games becomes once activated.
	/// </summary>
	public static class Social
	{
		public static LocalUser localUser = new LocalUser ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			Console.WriteLine ("leaderboard " + board + ": score " + score + " posted");
			callback (true);
		}

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine ("achievement " + achievementID + ": " + progress + "% reported");
			callback (true);
		}

		public static void ShowAchievementsUI () => Console.WriteLine ("achievements shown");
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The code that builds each scene, registered by the host under the scene's name.
		/// </summary>
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();

		public static void LoadScene (string sceneName)
		{
			GameObject.scene.Clear ();
			builders [sceneName] ();
		}
	}
}

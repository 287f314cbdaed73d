// Stand-in for the Unity engine: not Unity, only the members that the scripts use, and Engine, which
// runs the frames as Unity does. Nothing is drawn and no sound is played: a one-shot sound, a log line
// and an opened address are written to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		internal bool Destroyed;
		public virtual string name { get; set; }

		// A destroyed object equals null, as in Unity.
		public static bool operator == (Object a, Object b) => Alive (a) ? ReferenceEquals (a, b) : !Alive (b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => Alive (o);
		static bool Alive (Object o) => o is not null && !o.Destroyed;

		public static void Destroy (Object obj)
		{
			// Destroys at once, unlike Unity, which waits until the end of the current frame.
			if (obj is GameObject g) g.Destroy_All ();
			else if (obj is not null) obj.Destroyed = true;
		}

		public static void Destroy (Object obj, float t) => Engine.Doomed.Add ((obj, Time.time + t));

		// Clones the object with its children and components; references inside the clone point into it.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object> ();
			// Only a GameObject can be cloned in this stub; Unity also clones a component passed
			// in, together with its object.
			var clone = ((GameObject)(Object)original).Clone (null, map);
			// Copies every instance field, private ones too, unlike Unity, which copies only
			// serialized fields. A List stays shared between original and clone; only Object
			// references and Object arrays are remapped.
			foreach (var (from, to) in map)
				if (from is Component && from is not Transform)
					for (var t = from.GetType (); t != typeof (Component); t = t.BaseType)
						foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue (to, Remap (f.GetValue (from), map));
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out var to)) return to;
			if (value is not Object[] a) return value;
			var b = (Object[])a.Clone ();
			for (int i = 0; i < b.Length; i++) b [i] = (Object)Remap (a [i], map);
			return b;
		}
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> Components = new ();
		bool Active = true;
		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Objects.Add (this);
		}

		public bool activeSelf => Active;
		public bool activeInHierarchy => Active && !Destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// No OnEnable or OnDisable runs here, unlike Unity.
		/// </summary>
		public void SetActive (bool value) => Active = value;
		public T GetComponent<T> () where T : Component => GetComponents<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () where T : Component => Components.OfType<T> ().Where (c => !c.Destroyed).ToArray ();

		public T AddComponent<T> () where T : Component, new()
		{
			// Awake and OnEnable are never called, unlike Unity, which runs them as the component
			// is added.
			var c = new T { gameObject = this };
			Components.Add (c);
			return c;
		}

		/// <summary>
		/// Matches the whole name only, unlike Unity, which also takes a path with slashes.
		/// </summary>
		public static GameObject Find (string name) => Engine.Objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined gives an empty array, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.Objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();

		internal void Destroy_All ()
		{
			Destroyed = true;
			Engine.Objects.Remove (this);
			foreach (var c in Components) c.Destroyed = true;
			foreach (var t in transform.Children.ToArray ()) t.gameObject.Destroy_All ();
		}

		internal GameObject Clone (Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject (name) { tag = tag, Active = Active };
			map [this] = g;
			map [transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (var c in Components.Where (c => c is not Transform))
			{
				var k = (Component)Activator.CreateInstance (c.GetType ());
				k.gameObject = g;
				g.Components.Add (k);
				map [c] = k;
			}
			foreach (var t in transform.Children.ToArray ()) t.gameObject.Clone (g.transform, map);
			return g;
		}
	}

	public class Component : Object
	{
		internal bool Started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy && !Destroyed;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) => Engine.Invokes.Add ((this, methodName, Time.time + time));
		public bool IsInvoking (string methodName) => Engine.Invokes.Any (i => ReferenceEquals (i.Owner, this) && i.Method == methodName);
		public void StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)Engine.Call (this, methodName));
		public static void print (object message) => Debug.Log (message);

		// Runs the routine to its first yield at once, as Unity does.
		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Engine.Routine { Owner = this, It = routine };
			Engine.Coroutines.Add (r);
			r.Resume ();
		}

		public void StopAllCoroutines ()
		{
			foreach (var r in Engine.Coroutines.Where (r => ReferenceEquals (r.Owner, this))) r.Done = true;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> Children = new ();
		Transform Parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => Parent;
			// Keeps the local position, so the world position changes, unlike Unity, which keeps
			// the world position when parent is set.
			set { Parent?.Children.Remove (this); Parent = value; value?.Children.Add (this); }
		}

		public Vector3 position
		{
			get => Parent is null ? localPosition : Parent.position + Parent.rotation * localPosition;
			set => localPosition = Parent is null ? value : Quaternion.Inverse (Parent.rotation) * (value - Parent.position);
		}

		public Quaternion rotation
		{
			get => Parent is null ? localRotation : Parent.rotation * localRotation;
			set => localRotation = Parent is null ? value : Quaternion.Inverse (Parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Transform GetChild (int index) => Children [index];
		public Transform Find (string n) => Children.Find (c => c.name == n);
		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z);
		public void Rotate (float x, float y, float z) => Rotate (new Vector3 (x, y, z));
		public void Translate (float x, float y, float z) => position += rotation * new Vector3 (x, y, z);
		public void LookAt (Vector3 worldPosition) => rotation = Quaternion.LookRotation (worldPosition - position);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new (0, 1, 0);
		public static Vector3 down => new (0, -1, 0);
		public static Vector3 forward => new (0, 0, 1);
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new (0, 0, 0, 1);
		public static Quaternion Inverse (Quaternion q) => new (-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		// Unity turns about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => Axis (Vector3.up, y) * Axis (new Vector3 (1, 0, 0), x) * Axis (Vector3.forward, z);
		static Quaternion Axis (Vector3 a, float degrees)
		{
			float h = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin (h);
			return new (a.x * s, a.y * s, a.z * s, MathF.Cos (h));
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			var f = forward.normalized;
			if (f.magnitude == 0) return identity;
			var r = Vector3.Cross (Vector3.up, f).normalized;
			if (r.magnitude == 0) r = new Vector3 (1, 0, 0);
			var u = Vector3.Cross (f, r);
			float tr = r.x + u.y + f.z, s;
			if (tr > 0) { s = MathF.Sqrt (tr + 1) * 2; return new ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
			if (r.x > u.y && r.x > f.z) { s = MathF.Sqrt (1 + r.x - u.y - f.z) * 2; return new (s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
			if (u.y > f.z) { s = MathF.Sqrt (1 + u.y - r.x - f.z) * 2; return new ((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
			s = MathF.Sqrt (1 + f.z - r.x - u.y) * 2;
			return new ((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp (t, 0, 1);
			float k = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
			var q = new Quaternion (a.x * (1 - t) + b.x * k, a.y * (1 - t) + b.y * k, a.z * (1 - t) + b.z * k, a.w * (1 - t) + b.w * k);
			float n = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new (q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () => $"RGBA({r}, {g}, {b}, {a})";
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;
		public static float Sin (float f) => MathF.Sin (f);
		public static float Cos (float f) => MathF.Cos (f);
		public static float Sqrt (float f) => MathF.Sqrt (f);
		public static int Max (int a, int b) => Math.Max (a, b);
	}

	public static class Random
	{
		static readonly System.Random R = new ();
		public static float Range (float min, float max) => min + (float)R.NextDouble () * (max - min);
		public static int Range (int min, int max) => max > min ? R.Next (min, max) : min;
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	// Kept in a plain file in the working directory, so progress carries over from one run to the next.
	public static class PlayerPrefs
	{
		const string File_Name = "PlayerPrefs.txt";
		static Dictionary<string, object> Prefs;

		static Dictionary<string, object> All
		{
			get
			{
				if (Prefs != null) return Prefs;
				Prefs = new ();
				if (File.Exists (File_Name))
					foreach (var p in File.ReadAllLines (File_Name).Select (l => l.Split ('\t')))
						Prefs [p [0]] = p [1] == "i" ? int.Parse (p [2]) : p [1] == "f" ? float.Parse (p [2], CultureInfo.InvariantCulture) : p [2];
				return Prefs;
			}
		}

		static void Set (string key, object value)
		{
			All [key] = value;
			// Writes the whole file on each Set, unlike Unity, which saves on Save or on quit.
			File.WriteAllLines (File_Name, All.Select (p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
		}

		static T Get<T> (string key, T defaultValue) => All.TryGetValue (key, out var v) && v is T t ? t : defaultValue;
		public static int GetInt (string key, int defaultValue = 0) => Get (key, defaultValue);
		public static float GetFloat (string key, float defaultValue = 0) => Get (key, defaultValue);
		public static string GetString (string key, string defaultValue = "") => Get (key, defaultValue);
		public static void SetInt (string key, int value) => Set (key, value);
		public static void SetFloat (string key, float value) => Set (key, value);
		public static void SetString (string key, string value) => Set (key, value);
		public static bool HasKey (string key) => All.ContainsKey (key);

		public static void DeleteAll ()
		{
			All.Clear ();
			File.Delete (File_Name);
		}
	}

	public static class Application
	{
		public static void OpenURL (string url) => Debug.Log ("OpenURL " + url);
		public static AsyncOperation LoadLevelAsync (int index) => Engine.Loading = new AsyncOperation { Scene = index };

		public static void Quit ()
		{
			Debug.Log ("Quit");
			Engine.Quit = true;
		}
	}

	public class AsyncOperation
	{
		internal int Scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;
		public WaitForSeconds (float seconds) => Seconds = seconds;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Light : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		public void PlayOneShot (AudioClip clip) => Debug.Log (name + " plays " + clip.name);
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public string trigger { get; private set; }
		public void SetTrigger (string name) => trigger = name;
	}

	// Moves by its velocity; no gravity.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce (Vector3 force) => velocity += force * (Engine.Step / mass);
		/// <summary>
		/// Moves once per frame in Update, not in Unity's fixed physics step.
		/// </summary>
		void Update () => transform.position += velocity * Time.deltaTime;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }

	public static class Physics
	{
		/// <summary>
		/// Tests only each collider's position against the radius, unlike Unity, which tests the
		/// collider's shape.
		/// </summary>
		public static Collider[] OverlapSphere (Vector3 position, float radius) => Engine.Objects.Where (g => g.activeInHierarchy)
			.SelectMany (g => g.GetComponents<Collider> ()).Where (c => c.enabled && Vector3.Distance (c.transform.position, position) <= radius).ToArray ();
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
	}

	public class Camera : Behaviour
	{
		public static Camera current;
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class HideInInspector : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }
	public class ExecuteInEditMode : Attribute { }

	// The engine's frame loop, driven by the host.
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> Objects = new ();
		public static bool Quit;
		internal static readonly List<(MonoBehaviour Owner, string Method, float Due)> Invokes = new ();
		internal static readonly List<Routine> Coroutines = new ();
		internal static readonly List<(Object Obj, float Due)> Doomed = new ();
		internal static AsyncOperation Loading;
		static readonly Dictionary<(Type, string), MethodInfo> Methods = new ();
		static int Frame_Count;

		internal class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator It;
			public bool Done;
			int Next_Frame;
			float Until;

			public bool Due => Frame_Count >= Next_Frame && Time.time >= Until;

			public void Resume ()
			{
				try { Done |= !It.MoveNext (); }
				catch (Exception e) { Done = true; Console.WriteLine ("Exception: " + e); }
				Next_Frame = Frame_Count + 1;
				Until = It.Current is WaitForSeconds w ? Time.time + w.Seconds : 0;
			}
		}

		// Takes an object out of the scene, as a prefab that Instantiate copies from.
		public static GameObject Prefab (GameObject g)
		{
			Objects.Remove (g);
			foreach (Transform t in g.transform.Children) Prefab (t.gameObject);
			return g;
		}

		internal static void Clear ()
		{
			foreach (var g in Objects.ToArray ()) g.Destroy_All ();
			Invokes.Clear ();
			Coroutines.Clear ();
			Doomed.Clear ();
			Loading = null;
		}

		internal static object Call (Component c, string method)
		{
			var key = (c.GetType (), method);
			if (!Methods.TryGetValue (key, out var m))
				Methods [key] = m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try { return m?.Invoke (c, null); }
			catch (TargetInvocationException e) { Console.WriteLine ("Exception: " + e.InnerException); return null; }
		}

		static bool Runs (Component c) => !c.Destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);
		static Component[] Running () => Objects.ToArray ().SelectMany (g => g.GetComponents<Component> ()).Where (Runs).ToArray ();

		public static void Run (float seconds)
		{
			for (int i = (int)MathF.Round (seconds / Step); i > 0 && !Quit; i--) Frame ();
		}

		public static void Frame ()
		{
			Frame_Count++;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			for (bool started = true; started;)
			{
				started = false;
				foreach (var c in Running ().Where (c => !c.Started && Runs (c)))
				{
					c.Started = started = true;
					Call (c, "Start");
				}
			}
			foreach (var c in Running ()) if (Runs (c)) Call (c, "Update");
			foreach (var i in Invokes.ToArray ().Where (i => Time.time >= i.Due))
			{
				Invokes.Remove (i);
				if (i.Owner) Call (i.Owner, i.Method);
			}
			foreach (var r in Coroutines.ToArray ())
			{
				r.Done |= !r.Owner || !r.Owner.gameObject.activeInHierarchy;
				if (!r.Done && r.Due) r.Resume ();
			}
			Coroutines.RemoveAll (r => r.Done);
			foreach (var d in Doomed.ToArray ().Where (d => Time.time >= d.Due))
			{
				Doomed.Remove (d);
				Object.Destroy (d.Obj);
			}
			var rendered = Running ();
			foreach (var cam in rendered.OfType<Camera> ())
			{
				Camera.current = cam;
				foreach (var c in rendered) Call (c, "OnWillRenderObject");
			}
			if (Loading == null) return;
			if (Loading.progress < 0.9f) Loading.progress = MathF.Min (0.9f, Loading.progress + 0.3f);
			else
			{
				Loading.isDone = true;
				SceneManager.LoadScene (Loading.Scene);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// The build's scene list: the host registers a builder for each scene index.
	public static class SceneManager
	{
		public static readonly Dictionary<int, Action> Builders = new ();

		public static void LoadScene (int sceneBuildIndex)
		{
			Engine.Clear ();
			// Clears and builds at once, unlike Unity, which finishes loading on the next frame;
			// an unregistered index throws.
			Builders [sceneBuildIndex] ();
		}
	}
}

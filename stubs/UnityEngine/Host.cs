// Stand-in for the Unity player loop: the scene list, prefabs, frames, coroutines, Invoke, clicks,
// focus and quit. The example and the tests drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Host
	{
		internal class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public IEnumerator routine;
			public object waitingOn;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<Pending> coroutines = new List<Pending>();
		static List<System.Action> later = new List<System.Action>();
		static List<Task> requests = new List<Task>();
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static string levelToLoad;
		static bool loading;

		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static string scene { get; private set; }
		public static TextWriter log = Console.Error;
		public static List<string> errors = new List<string>();
		// Where PlayerPrefs are kept, so that two players can play on one machine.
		public static string prefsPath = "player.prefs";

		public static void AddScene(string name, System.Action build)
		{
			scenes[name] = build;
		}

		// Takes a built object out of the scene and keeps it for Resources.Load.
		public static void AddPrefab(GameObject prefab)
		{
			objects.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}

		internal static GameObject Prefab(string name)
		{
			GameObject prefab;
			prefabs.TryGetValue(name, out prefab);
			return prefab;
		}

		// Every object of the scene, active or not, in the order they were made.
		public static List<GameObject> Objects()
		{
			objects.RemoveAll(o => !o);
			return new List<GameObject>(objects);
		}

		public static GameObject FindAny(string name)
		{
			return Objects().Find(o => o.name == name);
		}

		// Starts a new run: no objects, time 0, PlayerPrefs read again from prefsPath.
		public static void Reset()
		{
			foreach (GameObject go in objects) {
				Kill(go);
			}
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			later.Clear();
			errors.Clear();
			levelToLoad = null;
			time = 0;
			frameCount = 0;
			PlayerPrefs.Reload();
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in Objects()) {
				if (!Root(go).keep) {
					Kill(go);
				}
			}
			objects.RemoveAll(o => !o);
			coroutines.RemoveAll(c => !c.owner);
			scene = name;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach (GameObject go in Objects()) {
				Wake(go);
			}
		}

		static GameObject Root(GameObject go)
		{
			while (go.transform.parent != null) {
				go = go.transform.parent.gameObject;
			}
			return go;
		}

		// OnDestroy for the behaviours that woke, then the object and its children are gone.
		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) {
					Call(b, "OnDestroy");
				}
			}
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children) {
				Kill(child.gameObject);
			}
		}

		// Awake for the behaviours of an active object and its children, once each.
		internal static void Wake(GameObject go)
		{
			if (loading || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Wake(child.gameObject);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in Objects()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is MonoBehaviour b && b.enabled) {
							found.Add(b);
						}
					}
				}
			}
			return found;
		}

		static bool Running(MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		// One frame: Start where due, Update, coroutines, Invoke, then Destroy and LoadLevel.
		public static void Frame(float deltaTime)
		{
			time += deltaTime;
			frameCount++;
			foreach (System.Action action in Take(later)) {
				Run(action);
			}
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours) {
				if (Running(b) && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (Running(b) && b.started) {
					Call(b, "Update");
				}
			}
			foreach (Pending c in coroutines.ToArray()) {
				if (!c.owner) {
					coroutines.Remove(c);
				} else if (c.frame < frameCount && (!(c.waitingOn is WWW request) || request.isDone)) {
					Step(c);
				}
			}
			foreach (Pending i in invokes.ToArray()) {
				if (i.due <= time) {
					invokes.Remove(i);
					if (i.owner) {
						Call(i.owner, i.method);
					}
				}
			}
			foreach (Object o in Take(destroyQueue)) {
				if (o is GameObject go) {
					if (go.transform.parent != null) {
						go.transform.parent.children.Remove(go.transform);
					}
					Kill(go);
				} else {
					o.destroyed = true;
				}
			}
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}

		static List<T> Take<T>(List<T> list)
		{
			List<T> taken = new List<T>(list);
			list.Clear();
			return taken;
		}

		internal static void LoadLevel(string name)
		{
			levelToLoad = name;
		}

		internal static void Later(System.Action action)
		{
			later.Add(action);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner) {
				return;
			}
			Pending c = new Pending { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
		}

		static void Step(Pending c)
		{
			bool more = false;
			Run(() => more = c.routine.MoveNext());
			if (more) {
				c.waitingOn = c.routine.Current;
				c.frame = frameCount;
			} else {
				coroutines.Remove(c);
			}
		}

		// The player clicks an object: OnMouseDown, through an enabled PolygonCollider2D only.
		public static bool Click(GameObject go)
		{
			PolygonCollider2D collider = go ? go.GetComponent<PolygonCollider2D>() : null;
			if (!collider || !collider.enabled || !go.activeInHierarchy) {
				return false;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b) {
					Call(b, "OnMouseDown");
				}
			}
			return true;
		}

		public static void Focus(bool focus)
		{
			foreach (MonoBehaviour b in Behaviours()) {
				Call(b, "OnApplicationFocus", focus);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) {
				Call(b, "OnApplicationQuit");
			}
		}

		internal static void Track(Task request)
		{
			lock (requests) {
				requests.RemoveAll(r => r.IsCompleted);
				requests.Add(request);
			}
		}

		// Waits until every request sent so far has its answer, or the time is up.
		public static bool WaitForRequests(int milliseconds)
		{
			Task[] pending;
			lock (requests) {
				pending = requests.ToArray();
			}
			return Task.WaitAll(pending, milliseconds);
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a method of a behaviour by name, private ones too, if it has one.
		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			string key = b.GetType().FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = method;
			}
			if (method != null && method.GetParameters().Length == args.Length) {
				Run(() => method.Invoke(b, args));
			}
		}

		// An exception from a callback is logged and the frame goes on, as in Unity.
		public static void Run(System.Action action)
		{
			try {
				action();
			} catch (Exception e) {
				Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				errors.Add(cause.ToString());
				log.WriteLine("Exception: " + cause);
			}
		}
	}
}

// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object reads as null.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool x = a, y = b;
			if (!x || !y) {
				return x == y;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return this ? name : "null";
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object o)
		{
			if (o) {
				Host.destroyQueue.Add(o);
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keep = true;
		}

		/// <summary>
		/// Unlike Unity, the rotation argument is ignored, and passing a Component throws here
		/// instead of cloning its object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (!source) {
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject clone = source.Clone(null, source.name + "(Clone)");
			clone.transform.position = position;
			Host.Wake(clone);
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable is called when the object turns on or off.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) {
				Host.Wake(this);
			}
		}

		/// <summary>
		/// Only an exact name matches here; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			return FirstActive(go => go.name == name);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FirstActive(go => go.tag == tag);
		}

		static GameObject FirstActive(System.Predicate<GameObject> match)
		{
			foreach (GameObject go in Host.objects) {
				if (go && go.activeInHierarchy && match(go)) {
					return go;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		// This object and its children, depth first, active ones only.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (c is T match) {
					found.Add(match);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Collect(found);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Host.Wake(this);
			return component;
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		// Calls the named method, private ones too, on every behaviour of this object.
		public void SendMessage(string methodName, object value)
		{
			// A method that no behaviour has is passed over silently, where Unity by default logs
			// an error.
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour b) {
					Host.Call(b, methodName, value);
				}
			}
		}

		// Copies this object, its components' field values and its children.
		internal GameObject Clone(Transform parent, string cloneName)
		{
			GameObject copy = new GameObject(cloneName);
			copy.tag = tag;
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			foreach (Component c in components) {
				if (!(c is Transform)) {
					copy.Attach(c.Copy());
				}
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Clone(copy.transform, child.gameObject.name);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		// A component goes by its object's name.
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		internal Component Copy()
		{
			// A shallow copy, unlike Unity's: reference fields such as an Animator's values
			// dictionary stay shared with the original.
			Component copy = (Component)MemberwiseClone();
			if (copy is MonoBehaviour b) {
				b.awoken = false;
				b.started = false;
			}
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Runs to the first yield now; the host resumes it on a later frame.
		public void StartCoroutine(IEnumerator routine)
		{
			Host.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.time + time });
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position { get; set; }

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A direct child by name, active or not.
		public Transform Find(string name)
		{
			foreach (Transform child in children) {
				if (child.gameObject.name == name) {
					return child;
				}
			}
			return null;
		}
	}
}

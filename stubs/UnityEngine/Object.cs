// Stand-in for the Unity 3 engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). No renderer: objects live in one scene that Engine runs frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Unity's attribute also has constructors that take two and three types. This one takes a
		/// single type, the only one that Engine.AddComponent reads.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return Live().m_name; } set { Live().m_name = value; } }

		/// <summary>As in Unity, an engine member of a destroyed object throws; a script's own fields stay readable.</summary>
		internal Object Live()
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
			return this;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, false); }

		public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }

		/// <summary>
		/// allowDestroyingAssets is ignored and the object is destroyed at once. Unity refuses to
		/// destroy an asset unless this argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.Destroy(obj, true); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.active)
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						result.Add(c);
			}
			return result.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool isPrefab;
		internal bool awoken;
		internal int order;
		public string tag = "Untagged";
		internal Transform m_transform;
		public Transform transform { get { return ((GameObject)Live()).m_transform; } }
		public GameObject gameObject { get { return (GameObject)Live(); } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Engine.buildingPrefab;
			m_transform = (Transform)Engine.AddComponent(this, typeof(Transform));
			Engine.Register(this);
		}

		public bool active
		{
			get { return m_active; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Live();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			Live();
			List<T> result = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					result.Add(t);
			return result.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> result = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive))
				result.Add((T)c);
			return result.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			Live();
			List<Component> result = new List<Component>();
			Collect(this, type, includeInactive, result);
			return result.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> result)
		{
			if (go.destroyed)
				return;
			if (includeInactive || go.m_active)
			{
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed)
						result.Add(c);
			}
			foreach (Transform child in go.m_transform.children)
				Collect(child.gameObject, type, includeInactive, result);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send((GameObject)Live(), methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast((GameObject)Live(), methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool received = Engine.Send(go, methodName, parameter);
			foreach (Transform child in go.transform.children.ToArray())
				received |= Broadcast(child.gameObject, methodName, parameter);
			return received;
		}

		public static GameObject Find(string name)
		{
			// Only an exact match on the name of an active scene object counts, and the earliest
			// registered object wins. Unity also accepts a path with slashes and walks the
			// hierarchy.
			foreach (GameObject go in Engine.SceneObjects())
				if (go.m_active && go.name == name)
					return go;
			return null;
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return ((Component)Live()).m_gameObject; } }
		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }

		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Camera camera { get { return gameObject.camera; } }
		public Collider collider { get { return gameObject.collider; } }

		/// <summary>Engine-side work each frame (animation, particles, audio), after coroutines.</summary>
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { Engine.SetEnabled(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal Action onUpdate, onLateUpdate, onFixedUpdate, onGUI;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null)
					m_parent.children.Remove(this);
				m_parent = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// World position is the parent's world position plus localPosition, so the parent's
			// rotation and scale are never applied, unlike Unity. eulerAngles is a single field
			// that serves as both the local and the world rotation.
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name)
		{
			// Only direct children are searched, by exact name. Unity's lookup also takes a path
			// separated by slashes and descends through it.
			foreach (Transform child in children)
				if (child.name == name)
					return child;
			return null;
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
			if (flat == 0 && d.y == 0)
				return;
			// Pitch comes out between -90 and 90 and yaw between -180 and 180, whereas Unity
			// reports Euler angles from 0 to 360. For example, a target straight above gives a
			// pitch of -90 here and 270 in Unity.
			eulerAngles = new Vector3(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void Detach()
		{
			if (m_parent != null)
				m_parent.children.Remove(this);
			m_parent = null;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}

// Stand-in for the Unity 3 engine's player loop: the one scene, component life cycle, coroutines,
// messages, Instantiate/Destroy and the serialiser's defaults. The start builds a scene between
// BeginLoad and EndLoad, then calls RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> scene = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Component> engineComponents = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<Action> pendingMessages = new List<Action>();
		static Dictionary<string, Dictionary<Type, MethodInfo[]>> methodCache = new Dictionary<string, Dictionary<Type, MethodInfo[]>>();
		static int loading;
		static int nextOrder;
		internal static bool buildingPrefab;

		/// <summary>Objects made between these calls are prefabs: outside the scene, never updated.</summary>
		public static void BeginPrefab() { buildingPrefab = true; }
		public static void EndPrefab() { buildingPrefab = false; }

		/// <summary>While loading, Awake and OnEnable wait until EndLoad, as in a scene file.</summary>
		public static void BeginLoad() { loading++; }

		public static void EndLoad()
		{
			loading--;
			if (loading > 0)
				return;
			foreach (GameObject go in scene.ToArray())
				if (go.m_active && !go.destroyed)
					ActivateObject(go);
		}

		/// <summary>Destroys the whole scene and resets time, input, drawing and random numbers.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go);
			scene.Clear();
			behaviours.Clear();
			engineComponents.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingMessages.Clear();
			loading = 0;
			buildingPrefab = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Random.seed = 0;
			PlayerPrefs.Reset();
			Screen.width = 1024;
			Screen.height = 768;
		}

		internal static IEnumerable<GameObject> SceneObjects() { return scene; }

		internal static void Register(GameObject go)
		{
			go.order = nextOrder++;
			if (!go.isPrefab)
				scene.Add(go);
		}

		static bool Live(GameObject go) { return !go.isPrefab && !go.destroyed && loading == 0; }

		// ---------------------------------------------------------------- components

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null)
					AddComponent(go, req.m_Type0);
			Component c = CreateRaw(go, type);
			Serializer.FillDefaults(c);
			if (Live(go) && go.m_active)
				ActivateComponent(c);
			return c;
		}

		static Component CreateRaw(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb)
			{
				mb.onUpdate = Bind(mb, "Update");
				mb.onLateUpdate = Bind(mb, "LateUpdate");
				mb.onFixedUpdate = Bind(mb, "FixedUpdate");
				mb.onGUI = Bind(mb, "OnGUI");
				if (!go.isPrefab)
					behaviours.Add(mb);
			}
			else if (!go.isPrefab && !(c is Transform))
				engineComponents.Add(c);
			return c;
		}

		static Action Bind(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null);
			if (m == null || m.GetParameters().Length != 0)
				return null;
			return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
		}

		static void ActivateObject(GameObject go)
		{
			go.awoken = true;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && go.m_active)
					ActivateComponent(c);
		}

		static void ActivateComponent(Component c)
		{
			c.m_gameObject.awoken = true;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.m_enabled && c.m_gameObject.m_active && !c.destroyed)
				Call(c, "OnEnable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_active == value)
				return;
			go.m_active = value;
			if (!Live(go))
				return;
			if (value)
				ActivateObject(go);
			else
			{
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && b.m_enabled && c.awoken && !c.destroyed)
						Call(c, "OnDisable");
				coroutines.RemoveAll(co => co.owner.m_gameObject == go);
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value)
				return;
			b.m_enabled = value;
			GameObject go = b.m_gameObject;
			if (go == null || !Live(go) || !go.m_active || !b.awoken)
				return;
			Call(b, value ? "OnEnable" : "OnDisable");
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo FindMethod(Type type, string name, object arg)
		{
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 || arg == null || ps[0].ParameterType.IsInstanceOfType(arg))
					return m;
			}
			return null;
		}

		static MethodInfo[] Candidates(Type type, string name)
		{
			if (!methodCache.TryGetValue(name, out Dictionary<Type, MethodInfo[]> byType))
				methodCache[name] = byType = new Dictionary<Type, MethodInfo[]>();
			if (byType.TryGetValue(type, out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						list.Add(m);
			return byType[type] = list.ToArray();
		}

		static object Call(Component c, string name)
		{
			if (!(c is MonoBehaviour))
				return null;
			MethodInfo m = FindMethod(c.GetType(), name, null);
			if (m == null || m.GetParameters().Length != 0)
				return null;
			return Invoke(c, m, null);
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		/// <summary>SendMessage: every MonoBehaviour of an active object with a fitting method, at any visibility.</summary>
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (go.destroyed || !go.m_active)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour))
					continue;
				MethodInfo m = FindMethod(c.GetType(), name, arg);
				if (m == null)
					continue;
				received = true;
				Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			return received;
		}

		/// <summary>A call from outside (the Java side) reaches the named object in a later frame.</summary>
		public static void QueueMessage(string objectName, string method, string message)
		{
			pendingMessages.Add(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null)
					Debug.LogWarning("message " + method + " found no object named " + objectName);
				else
					go.SendMessage(method, message);
			});
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.m_gameObject.m_active)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.m_gameObject.m_active)
			{
				Finish(co);
				return;
			}
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				Finish(co);
				return;
			}
			object current = co.routine.Current;
			if (current is WaitForSeconds w)
				co.waitFor = Time.time + w.seconds;
			else if (current == null)
				co.waitFor = Time.frameCount;
			else
				co.waitFor = current;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				object w = co.waitFor;
				// WaitForSeconds, null and a finished Coroutine behave as in Unity, but any other
				// yielded value is stored as it stands. A boxed int is read as a frame number and
				// a boxed float as an absolute Time.time. Anything else never resumes, whereas
				// Unity resumes after one frame for a value it does not know.
				bool ready = endOfFrame
					? w is WaitForEndOfFrame
					: (w is int frame && Time.frameCount > frame) || (w is float at && Time.time >= at) || (w is Coroutine other && other.done);
				if (ready)
					Step(co);
			}
		}

		// ---------------------------------------------------------------- frames

		/// <summary>One frame: messages from outside, Start, FixedUpdate, Update, coroutines, engine work, LateUpdate, OnGUI, end of frame, destroys.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			Action[] messages = pendingMessages.ToArray();
			pendingMessages.Clear();
			foreach (Action a in messages)
				a();

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || !Runs(mb))
					continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			// Each phase, including FixedUpdate and the rigidbody step that follows it, runs
			// exactly once per call. Unity instead runs FixedUpdate on its own fixed timestep,
			// zero or several times in one frame.
			RunPhase(mb => mb.onFixedUpdate, true);
			foreach (Component c in engineComponents.ToArray())
				if (c is Rigidbody rb && !c.destroyed && c.m_gameObject.m_active)
					rb.FixedStep();
			RunPhase(mb => mb.onUpdate, true);
			ResumeCoroutines(false);
			foreach (Component c in engineComponents.ToArray())
				if (!c.destroyed && c.m_gameObject.m_active)
					c.EngineUpdate();
			RunPhase(mb => mb.onLateUpdate, true);
			GUI.BeginFrame();
			RunPhase(mb => mb.onGUI, false);
			ResumeCoroutines(true);
			foreach (Object o in pendingDestroy.ToArray())
				if (!o.destroyed)
					DestroyNow(o);
			pendingDestroy.Clear();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
				RunFrame();
		}

		/// <summary>Runs frames until that much game time has passed (at least one frame).</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			do
				RunFrame();
			while (Time.realtimeSinceStartup < end - 0.0001f);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.m_enabled && mb.awoken && mb.m_gameObject.m_active;
		}

		static void RunPhase(Func<MonoBehaviour, Action> pick, bool needsStart)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				Action a = pick(mb);
				if (a == null || !Runs(mb) || (needsStart && !mb.started))
					continue;
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object obj, bool immediate)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			if (immediate)
				DestroyNow(obj);
			else if (!pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			// A Transform passed alone falls to the last branch and is only flagged destroyed,
			// while its object and the other components stay. Unity refuses to destroy a Transform
			// and logs an error instead.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.destroyed = true;
				go.m_transform.Detach();
				scene.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
				DestroyComponent(c);
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			GameObject go = c.m_gameObject;
			if (c is Behaviour b && b.m_enabled && c.awoken && go.m_active && !go.isPrefab)
				Call(c, "OnDisable");
			if (c.awoken && !go.isPrefab)
				Call(c, "OnDestroy");
			c.destroyed = true;
			if (!(c is Transform))
				go.components.Remove(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				coroutines.RemoveAll(co => co.owner == mb);
			}
			else
				engineComponents.Remove(c);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original)
		{
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			loading++;
			GameObject root = CloneTree(srcRoot, null, map, created);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform))
					Serializer.Copy(src, (Component)pair.Value, map);
			root.name = srcRoot.name + "(Clone)";
			root.transform.localPosition = srcRoot.transform.position;
			loading--;
			if (loading == 0 && !root.isPrefab)
				foreach (GameObject go in created)
					if (go.m_active && !go.destroyed)
						ActivateObject(go);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name);
			created.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.m_active = src.m_active;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.eulerAngles = src.transform.eulerAngles;
			if (parent != null)
			{
				go.transform.parent = parent;
				go.transform.localPosition = src.transform.localPosition;
			}
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = CreateRaw(go, c.GetType());
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transform, map, created);
			return go;
		}
	}

	/// <summary>What Unity's serialiser does to fields: defaults on AddComponent, copies on Instantiate.</summary>
	static class Serializer
	{
		const int MaxDepth = 7;

		static bool IsEngineType(Type t) { return t.Namespace == "UnityEngine"; }

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			bool engine = IsEngineType(type);
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
						continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (IsSerializable(f.FieldType))
						yield return f;
				}
			}
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType)
				return IsEngineType(t) || t.IsSerializable;
			return IsDataClass(t);
		}

		static bool IsDataClass(Type t)
		{
			return t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
				&& t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");
		}

		/// <summary>Like Unity, a class without a parameterless constructor is made without one.</summary>
		static object New(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void FillDefaults(object obj) { Fill(obj, 0); }

		static void Fill(object obj, int depth)
		{
			if (depth > MaxDepth || IsEngineType(obj.GetType()))
				return;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				object v = f.GetValue(obj);
				Type t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string))
						v = "";
					else if (t.IsArray)
						v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType)
						v = Activator.CreateInstance(t);
					else if (IsDataClass(t))
						v = New(t);
					f.SetValue(obj, v);
				}
				if (v != null && IsDataClass(v.GetType()))
					Fill(v, depth + 1);
				else if (v is IList list && IsDataClass(ElementType(t)))
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] == null)
							list[i] = New(ElementType(t));
						Fill(list[i], depth + 1);
					}
			}
		}

		static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

		internal static void Copy(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour bs)
				((Behaviour)dst).m_enabled = bs.m_enabled;
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			if (src is Animation anim)
				((Animation)dst).CopyClips(anim);
			Fill(dst, 0);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > MaxDepth)
				return null;
			if (v is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string)
				return v;
			if (v is Array arr)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (IsDataClass(t))
			{
				object copy = New(t);
				foreach (FieldInfo f in Fields(t))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}

// Stand-in for the Unity player loop: the scene table, the messages Unity sends by reflection, coroutines,
// Invoke, Destroy at the end of the frame, LoadLevel keeping DontDestroyOnLoad objects, Instantiate, physics
// and the game clock. Plain, single-threaded and deterministic where it can be (shared/design.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>The scene table: level -> the builder of its root objects and scripts.</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

		/// <summary>The missing prefabs' parts a job needs (colliders, children): Resources path -> what furnishes the blank object.</summary>
		public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();

		public static int LoadedLevel { get; private set; } = -1;
		public static int FrameCount { get; private set; }
		public static bool HasQuit { get; private set; }
		/// <summary>The URLs Application.OpenURL was asked to open.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		internal static float time;

		/// <summary>The game clock, in seconds.</summary>
		public static float Now { get { return time; } }
		internal static float timeScale = 1f;
		internal static float deltaTime = FrameTime;
		internal static System.Random random = new System.Random(1);

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Behaviour> pendingWake = new List<Behaviour>();
		static readonly List<Component> pendingFill = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static bool building;
		static int? pendingLevel;
		static bool quitRequested;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public object wait;
			public float resumeAt;
			public Coroutine handle;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		/// <summary>Destroys everything and clears the clock, the scene and the saved preferences cache: a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in new List<GameObject>(roots)) Kill(g);
			roots.Clear();
			pendingDestroy.Clear();
			pendingWake.Clear();
			pendingFill.Clear();
			routines.Clear();
			invocations.Clear();
			contacts.Clear();
			OpenedUrls.Clear();
			Resources.Clear();
			PlayerPrefs.Unload();
			Input.Reset();
			time = 0;
			timeScale = 1;
			deltaTime = FrameTime;
			FrameCount = 0;
			LoadedLevel = -1;
			pendingLevel = null;
			quitRequested = false;
			HasQuit = false;
			building = false;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			random = new System.Random(1);
		}

		/// <summary>Builds level n at once (the start of the program); inside a frame, Application.LoadLevel waits for the frame's end.</summary>
		public static void LoadLevel(int level)
		{
			ProcessDestroys();
			foreach (GameObject g in new List<GameObject>(roots))
				if (!g.keepOnLoad) Kill(g);
			LoadedLevel = level;
			Action build;
			if (!Scenes.TryGetValue(level, out build))
			{
				Debug.Log("The scene table has no level " + level);
				return;
			}
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (Component c in pendingFill.ToArray()) Fill(c);
			pendingFill.Clear();
			List<Behaviour> wake = new List<Behaviour>(pendingWake);
			pendingWake.Clear();
			// No OnLevelWasLoaded is sent after the build, unlike Unity.
			foreach (Behaviour b in wake)
				if (b.owner.InScene && b.owner.activeInHierarchy && !b.IsDestroyed) Wake(b);
		}

		internal static void RequestLoad(int level) { pendingLevel = level; }

		internal static void RequestQuit() { quitRequested = true; }

		/// <summary>Sends OnApplicationPause(paused) to every active script, as the player does when the app goes to the background.</summary>
		public static void Pause(bool paused)
		{
			foreach (Behaviour b in ActiveBehaviours()) Send(b, "OnApplicationPause", paused);
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Step()
		{
			FrameCount++;
			// Every frame lasts exactly a thirtieth of a second, scaled by timeScale, whereas
			// Unity's frame time varies with the real clock.
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			Input.NextFrame();
			WWW.WaitPending();

			List<Behaviour> live = ActiveBehaviours();
			foreach (Behaviour b in live)
				if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			// Bodies move before FixedUpdate, and FixedUpdate runs exactly once per frame; Unity
			// runs FixedUpdate on its own fixed step, zero or more times a frame, ahead of its
			// physics update.
			StepPhysics();
			foreach (Behaviour b in live) if (Alive(b)) Send(b, "FixedUpdate");
			foreach (Behaviour b in live) if (Alive(b)) Send(b, "Update");
			RunInvocations();
			// A coroutine started during this frame's Update and yielding null is resumed again
			// here in the same frame; in Unity it would resume on the next frame.
			RunRoutines();
			foreach (Behaviour b in live) if (Alive(b)) Send(b, "LateUpdate");
			// OnGUI is sent once per frame here; Unity sends it once per GUI event, usually
			// several times a frame.
			foreach (Behaviour b in live) if (Alive(b)) Send(b, "OnGUI");
			ProcessDestroys();

			if (pendingLevel.HasValue)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				LoadLevel(level);
			}
			if (quitRequested && !HasQuit)
			{
				// Step still runs frames if called after this; Unity's player would exit.
				foreach (Behaviour b in ActiveBehaviours()) Send(b, "OnApplicationQuit");
				PlayerPrefs.Save();
				HasQuit = true;
			}
		}

		static bool Alive(Behaviour b)
		{
			return b.started && Live(b);
		}

		static bool Live(Behaviour b)
		{
			return !b.IsDestroyed && b.owner.activeInHierarchy && b.owner.InScene;
		}

		// ---- the scene ----

		internal static void AddRoot(GameObject g)
		{
			if (!roots.Contains(g)) roots.Add(g);
		}

		internal static void RemoveRoot(GameObject g)
		{
			roots.Remove(g);
		}

		/// <summary>The live root objects of the scene.</summary>
		public static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject g in roots.ToArray())
				if (!g.IsDestroyed) yield return g;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			Stack<Transform> stack = new Stack<Transform>();
			foreach (GameObject g in Roots()) stack.Push(g.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.owner.IsDestroyed) continue;
				yield return t.owner;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		static List<Behaviour> ActiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			Collect(roots.ToArray(), list);
			return list;
		}

		static void Collect(IEnumerable<GameObject> objects, List<Behaviour> list)
		{
			foreach (GameObject g in objects)
			{
				if (g.IsDestroyed || !g.activeSelf) continue;
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b && !b.IsDestroyed && b.awoken) list.Add(b);
				List<GameObject> children = new List<GameObject>();
				foreach (Transform t in g.transform.children) children.Add(t.owner);
				Collect(children, list);
			}
		}

		/// <summary>GameObject.Find: a live active root (or, as Unity does, any active object) of the first name, then the path under it.</summary>
		internal static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			GameObject root = null;
			foreach (GameObject g in Roots())
				if (g.name == parts[0] && g.activeSelf) { root = g; break; }
			if (root == null && !path.StartsWith("/"))
				foreach (GameObject g in SceneObjects())
					if (g.name == parts[0] && g.activeInHierarchy) { root = g; break; }
			if (root == null) return null;
			if (parts.Length == 1) return root;
			GameObject found = root.transform.Find(parts[1]).gameObject;
			return found.activeInHierarchy ? found : null;
		}

		internal static Type TypeByName(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type candidate in all)
					if (candidate != null && candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) { t = candidate; break; }
				if (t != null) break;
			}
			types[name] = t;
			return t;
		}

		// ---- components: the inspector's part, Awake / OnEnable ----

		internal static void ComponentAdded(Component c)
		{
			if (!(c is Behaviour b)) return;
			if (building) { pendingWake.Add(b); return; }
			if (c.owner.InScene && c.owner.activeInHierarchy) Wake(b);
		}

		internal static void FillPlaceholders(Component c)
		{
			if (building) { pendingFill.Add(c); return; }
			Fill(c);
		}

		/// <summary>Null public fields of Unity object types, declared in the game's scripts, get blank objects as the scene would have held.</summary>
		static void Fill(Component c)
		{
			Assembly stubs = typeof(Engine).Assembly;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.DeclaringType.Assembly == stubs || f.IsInitOnly) continue;
				Type ft = f.FieldType;
				if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
				{
					if (f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					continue;
				}
				if (!typeof(Object).IsAssignableFrom(ft) || (f.GetValue(c) as Object) != null) continue;
				f.SetValue(c, Placeholder(ft, f.Name, c.owner));
			}
		}

		static Object Placeholder(Type ft, string name, GameObject owner)
		{
			if (ft == typeof(Camera)) return Camera.main;
			if (ft == typeof(GameObject))
			{
				GameObject g = owner.transform.Find(name).gameObject;
				// A dialog starts hidden: the code opens it by scaling it to 1 and closes it by scaling it to 0.
				if (name.Contains("Dialog")) g.transform.localScale = new Vector3(0, 0, 0);
				return g;
			}
			if (ft == typeof(Transform)) return owner.transform.Find(name);
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (ft == typeof(MonoBehaviour) || ft == typeof(Component) || ft == typeof(Behaviour)) return null;
				if (ft.Assembly != typeof(Engine).Assembly)
					foreach (GameObject g in SceneObjects())
					{
						Component existing = g.FindComponent(ft);
						if (existing != null) return existing;
					}
				return owner.transform.Find(name).gameObject.GetComponent(ft);
			}
			if (ft.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(ft, true);
			o.name = name;
			return o;
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (!b.enabledCalled && !b.IsDestroyed)
			{
				b.enabledCalled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject g, bool wasActive)
		{
			bool now = g.activeInHierarchy;
			if (now == wasActive || !g.InScene) return;
			List<Behaviour> list = new List<Behaviour>();
			Subtree(g, list, now);
			foreach (Behaviour b in list)
			{
				if (now) Wake(b);
				else if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
			}
		}

		static void Subtree(GameObject g, List<Behaviour> list, bool onlyActive)
		{
			if (onlyActive && !g.activeSelf) return;
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour b) list.Add(b);
			foreach (Transform t in g.transform.children.ToArray()) Subtree(t.owner, list, onlyActive);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent)
		{
			if (original is GameObject g)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				GameObject copy = CloneTree(g, map);
				copy.name = g.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
				// The parent argument is not used: a cloned object always becomes a root, whereas
				// Unity's Instantiate with a parent places the copy under it.
				copy.isAsset = false;
				AddRoot(copy);
				List<Behaviour> list = new List<Behaviour>();
				Subtree(copy, list, false);
				foreach (Behaviour b in list) ComponentAdded(b);
				return copy;
			}
			if (original is Component c)
			{
				GameObject copy = (GameObject)Clone(c.gameObject, parent);
				return copy.FindComponent(c.GetType());
			}
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<Object, Object>());
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(g.name, true);
			copy.activeSelf = g.activeSelf;
			map[g] = copy;
			map[g.transform] = copy.transform;
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localScale = g.transform.localScale;
			copy.transform.localRotation = g.transform.localRotation;
			foreach (Component c in g.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in g.transform.children)
			{
				GameObject cc = CloneTree(child.owner, map);
				cc.transform._parent = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			return copy;
		}

		/// <summary>Copies what Unity serializes: public fields of plain, Unity-object, array and list types.</summary>
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			// Only public fields are copied; Unity also copies private fields marked
			// SerializeField.
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(src);
					if (v == null) { if (!f.FieldType.IsValueType) f.SetValue(dst, null); continue; }
					Type ft = f.FieldType;
					if (ft.IsValueType || ft == typeof(string)) f.SetValue(dst, v);
					else if (v is Object o) f.SetValue(dst, Remap(o, map));
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e) copy.SetValue(Remap(e, map), i);
						f.SetValue(dst, copy);
					}
					else if (v is IList list && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(ft);
						foreach (object e in list) copy.Add(e is Object eo ? Remap(eo, map) : e);
						f.SetValue(dst, copy);
					}
				}
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object mapped;
			return map.TryGetValue(o, out mapped) ? mapped : o;
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj)
		{
			if (obj.destroyPending) return;
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
				{
					if (o is GameObject g) Kill(g);
					else if (o is Component c && !c.destroyed)
					{
						if (c is Behaviour b) Retire(b);
						c.owner.components.Remove(c);
						c.destroyed = true;
					}
					else o.destroyed = true;
				}
			}
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			List<Behaviour> list = new List<Behaviour>();
			Subtree(g, list, false);
			foreach (Behaviour b in list) Retire(b);
			if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
			else roots.Remove(g);
			MarkDestroyed(g);
		}

		static void Retire(Behaviour b)
		{
			if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
			if (b.awoken) Send(b, "OnDestroy");
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children) MarkDestroyed(t.owner);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && (parameters < 0 || candidate.GetParameters().Length == parameters)) { m = candidate; break; }
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on one script, as Unity does: a missing method is nothing, an exception is logged and the loop goes on.</summary>
		internal static bool Send(Component target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null && args.Length == 1) m = FindMethod(target.GetType(), name, 0);
			if (m == null) return false;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			try
			{
				object result = m.Invoke(target, pass);
				if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target.GetType().Name + "." + name);
			}
			return true;
		}

		/// <summary>A button press, as the scene's button would: the UIButton's script and method (a tab first brings in its page), or the method sent to the scripts on the object.</summary>
		public static bool Press(GameObject g, string method)
		{
			if (method == null)
			{
				AutoSpriteControlBase button = (AutoSpriteControlBase)g.FindComponent(typeof(AutoSpriteControlBase));
				UIPanelTab tab = button as UIPanelTab;
				if (tab != null && tab.panelManager != null && tab.panel != null) tab.panelManager.BringIn(tab.panel.name);
				if (button == null || button.scriptWithMethodToInvoke == null || string.IsNullOrEmpty(button.methodToInvoke)) return false;
				return Send(button.scriptWithMethodToInvoke, button.methodToInvoke);
			}
			bool any = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && Send(c, method)) any = true;
			return any;
		}

		/// <summary>The components of an object, its Transform first.</summary>
		public static IList<Component> Components(GameObject g)
		{
			return g.components.AsReadOnly();
		}

		/// <summary>GameObject.SendMessage: the method on every script of the object.</summary>
		public static void SendMessage(GameObject g, string name, object arg)
		{
			// A message no script takes is silently dropped, and a null argument sends it with
			// none; Unity's default SendMessage logs an error when nothing receives it.
			if (g == null) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour)
				{
					if (arg == null) Send(c, name);
					else Send(c, name, arg);
				}
		}

		// ---- Invoke and coroutines ----

		internal static void Schedule(MonoBehaviour owner, string method, float delay)
		{
			invocations.Add(new Invocation { owner = owner, method = method, due = time + delay });
		}

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.owner.IsDestroyed) { invocations.Remove(i); continue; }
				if (time + 1e-4f < i.due) continue;
				invocations.Remove(i);
				Send(i.owner, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name, handle = new Coroutine() };
			if (Advance(r)) routines.Add(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator body = null)
		{
			foreach (Routine r in routines.ToArray())
				if (r.owner == owner && (body != null ? r.body == body : name == null || r.name == name))
				{
					routines.Remove(r);
					r.handle.done = true;
				}
		}

		static bool Advance(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogException(e, r.owner.GetType().Name + " coroutine");
				more = false;
			}
			if (!more) { r.handle.done = true; return false; }
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.resumeAt = time + w.seconds;
			return true;
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.IsDestroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); r.handle.done = true; continue; }
				// Any other yielded value, such as an AsyncOperation or WaitForEndOfFrame, is
				// ready at once here; Unity waits for the load to finish or for the frame's end.
				bool ready = r.wait is WaitForSeconds ? time + 1e-4f >= r.resumeAt
					: r.wait is WWW www ? www.isDone
					: r.wait is Coroutine c ? c.done
					: true;
				if (!ready) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}

		// ---- physics: rigidbodies move with their velocity and gravity; triggers on first overlap ----

		static void StepPhysics()
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
				{
					if (c is Rigidbody rb && !c.destroyPending) bodies.Add(rb);
					if (c is Collider col) colliders.Add(col);
				}
			}
			foreach (Rigidbody rb in bodies)
			{
				if (rb.sleeping) continue;
				if (rb.useGravity) rb.velocity = rb.velocity + Physics.gravity * deltaTime;
				rb.transform.position = rb.transform.position + rb.velocity * deltaTime;
				Collider own = (Collider)rb.gameObject.FindComponent(typeof(Collider));
				if (own == null) continue;
				foreach (Collider other in colliders)
				{
					if (other.gameObject == rb.gameObject) continue;
					// Bodies pass through each other with no collision response, every overlap
					// sends OnTriggerEnter to both objects whether or not either is a trigger, and
					// parting sends no OnTriggerExit; in Unity solid colliders collide and only
					// triggers send OnTriggerEnter and OnTriggerExit.
					bool touching = own.Overlaps(other);
					if (touching && contacts.Add((own, other)))
					{
						SendMessage(rb.gameObject, "OnTriggerEnter", other);
						SendMessage(other.gameObject, "OnTriggerEnter", own);
					}
					else if (!touching) contacts.Remove((own, other));
				}
			}
		}
	}
}

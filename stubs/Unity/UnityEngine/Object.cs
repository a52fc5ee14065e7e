// Stand-in for UnityEngine.Object, GameObject, Component, Transform and MonoBehaviour (Unity 3.5 API),
// with the missing-scene rules of shared/design.md: blank descendants made on lookup under a live root,
// GetComponent of a missing component adds it, null public Unity-object fields of an added component get
// blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name
		{
			get { return _name; }
			set { _name = value ?? ""; }
		}

		internal virtual bool IsDestroyed { get { return destroyed; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.IsDestroyed;
			bool yNull = (object)y == null || y.IsDestroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsDestroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Engine.Clone(original, null);
			Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		readonly Transform _transform;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			_transform = new Transform();
			_transform.owner = this;
			components.Add(_transform);
			if (!asset) Engine.AddRoot(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Unity 3.5: active is the object's own flag.</summary>
		public bool active
		{
			get { return activeSelf; }
			set { SetActive(value); }
		}

		internal bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t.parent)
					if (!t.owner.activeSelf) return false;
				return true;
			}
		}

		internal bool InScene
		{
			get { return !IsDestroyed && !_transform.root.gameObject.isAsset; }
		}

		internal void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Engine.ActiveChanged(this, was);
		}

		public void SetActiveRecursively(bool state)
		{
			bool was = activeInHierarchy;
			SetFlagRecursively(this, state);
			Engine.ActiveChanged(this, was);
		}

		static void SetFlagRecursively(GameObject g, bool state)
		{
			g.activeSelf = state;
			foreach (Transform child in g.transform.children)
				SetFlagRecursively(child.owner, state);
		}

		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyPending) return c;
			return null;
		}

		internal Component GetComponent(Type type)
		{
			// A missing component is added and returned, where Unity's GetComponent gives null.
			return FindComponent(type) ?? AddComponent(type);
		}

		public Component GetComponent(string type)
		{
			Type t = Engine.TypeByName(type);
			return t == null ? null : GetComponent(t);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = Engine.TypeByName(className);
			return t == null ? null : AddComponent(t);
		}

		internal Component AddComponent(Type type)
		{
			// Unity cannot add the abstract Collider, but here a request for it yields a
			// BoxCollider.
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			Engine.FillPlaceholders(c);
			Engine.ComponentAdded(c);
			return c;
		}

		internal override bool IsDestroyed { get { return destroyed; } }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		internal override bool IsDestroyed { get { return destroyed || (owner != null && owner.destroyed); } }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }

		public Rigidbody rigidbody { get { return (Rigidbody)owner.FindComponent(typeof(Rigidbody)); } }

		public Camera camera { get { return owner.GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledCalled;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, methodName, time);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			if (m == null) return null;
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(this, null, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Vector3 _localScale = new Vector3(1, 1, 1);
		Quaternion _localRotation = new Quaternion(0, 0, 0, 1);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent == value) return;
				Vector3 world = position;
				if (_parent != null) _parent.children.Remove(this);
				else Engine.RemoveRoot(owner);
				_parent = value;
				if (value != null) value.children.Add(this);
				else if (!owner.isAsset) Engine.AddRoot(owner);
				position = world;
			}
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null) t = t._parent;
				return t;
			}
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector3 position
		{
			// World position is the parent's world position plus the local one, so parent rotation
			// and scale are ignored, where Unity applies both; the setter inverts the same sum.
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = _localScale;
				for (Transform t = _parent; t != null; t = t._parent)
					s = new Vector3(s.x * t._localScale.x, s.y * t._localScale.y, s.z * t._localScale.z);
				return s;
			}
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Quaternion rotation
		{
			// Gets and sets the local rotation only, without combining the parents' rotations as
			// Unity does.
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		internal Vector3 eulerAngles;

		public Vector3 forward
		{
			// This is always (0, 0, 1) and the setter ignores its value, where Unity derives
			// forward from the rotation and setting it turns the object.
			get { return new Vector3(0, 0, 1); }
			set { }
		}

		/// <summary>
		/// A missing path part makes a blank child of that name instead of Unity's null, so this
		/// never returns null; empty parts, as from a leading or doubled slash, are skipped.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.owner.name == part && !c.owner.destroyPending) { next = c; break; }
				if (next == null)
				{
					GameObject made = new GameObject(part, true);
					made.isAsset = false;
					made.transform._parent = t;
					t.children.Add(made.transform);
					next = made.transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		/// <summary>A child the scene would have held at that index is made blank, named by its index.</summary>
		public Transform GetChild(int index)
		{
			while (children.Count <= index) Find(children.Count.ToString());
			return children[index];
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			// This only adds axis times angle to the eulerAngles field, so the point is ignored
			// and neither position nor rotation changes, where Unity turns the object around the
			// point.
			eulerAngles = eulerAngles + new Vector3(axis.x * angle, axis.y * angle, axis.z * angle);
		}
	}
}

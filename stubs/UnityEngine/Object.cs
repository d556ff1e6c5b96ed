// Stand-in for Unity's scene graph (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): names, parents, components, activation and the
// messages Unity sends, run by the host loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This stub gives only the name, while Unity's Object.ToString adds the type in
		/// parentheses after the name.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent); }

		/// <summary>Takes effect at the end of the frame, as in Unity.</summary>
		public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		/// <summary>A prefab or an object of a scene still being built: no messages yet.</summary>
		internal bool dormant;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			dormant = Engine.building != null;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Add(transform);
			Engine.roots.Add(this);
			foreach (Type t in types)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && (transform.parent == null ? !destroyed : transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !dormant && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (dormant || was == activeInHierarchy) return;
			if (value) Engine.Activate(this); else Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Serialization.FillDefaults(c);
			Add(c);
			if (live) Engine.AwakeObject(c);
			return c;
		}
		internal void Add(Component c)
		{
			c.Attach(this);
			components.Add(c);
			if (Engine.building != null) Engine.building.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			// Only activeSelf is checked, node by node from the starting object down. A search
			// that starts under an inactive parent therefore still finds components in this stub,
			// while Unity leaves those out because they are not active in the hierarchy.
			if (!includeInactive && !_activeSelf) return;
			foreach (Component c in components) if (c is T t) found.Add(t);
			foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			// This stub logs nothing when no component has the method, while Unity's SendMessage
			// by default uses RequireReceiver and logs an error in that case.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Messages.Call(mb, methodName, value);
		}

		internal string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }
	}

	public class Component : Object
	{
		GameObject _gameObject;
		internal void Attach(GameObject go) { _gameObject = go; }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (awoken && gameObject.live) Messages.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.live; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine co in coroutines) co.done = true; }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			if (gameObject.dormant || gameObject.destroyed || was == gameObject.activeInHierarchy) return;
			if (was) Engine.Deactivate(gameObject); else Engine.Activate(gameObject);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		internal void SetParentRaw(Transform p) { _parent = p; p.children.Add(this); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
		/// <summary>Finds a direct child by name, inactive ones too, or a path of names split by '/'.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale { get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); } }
		public Quaternion rotation
		{
			get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 r = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : r.x / s.x, s.y == 0 ? 0 : r.y / s.y, s.z == 0 ? 0 : r.z / s.z);
		}
	}

	/// <summary>A UI object's transform: the anchored position is its local position.</summary>
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		/// <summary>
		/// The rect is always centred on the transform's origin and sized by sizeDelta alone. In
		/// Unity that holds only for a pivot of (0.5, 0.5) and anchors that meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y); } }
	}

	/// <summary>Finds and calls Unity's messages by name, public or private, as Unity does.</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return cache[(type, name)] = m;
		}
		internal static void Call(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}
	}
}

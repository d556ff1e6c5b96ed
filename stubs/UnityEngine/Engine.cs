// Stand-in for Unity's player loop: activation and the messages it sends (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines, destruction at the end of
// the frame, and Instantiate's deep copy with references remapped into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Object> pendingDestroy = new List<Object>();
		/// <summary>The components made while a scene is being built, in creation order.</summary>
		internal static List<Component> building;
		internal static int frame;

		internal static void Reset()
		{
			roots = new List<GameObject>();
			behaviours = new List<Behaviour>();
			pendingDestroy = new List<Object>();
			building = null;
			frame = 0;
		}

		internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly = false)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				if (!activeOnly || c.gameObject._activeSelf)
					foreach (GameObject g in Tree(c.gameObject, activeOnly)) yield return g;
		}

		internal static void AwakeObject(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || !c.gameObject.live) return;
			b.awoken = true;
			if (!behaviours.Contains(b)) behaviours.Add(b);
			Messages.Call(b, "Awake", null);
			if (b.enabled && c.gameObject.live) Messages.Call(b, "OnEnable", null);
		}

		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in Tree(go, true).Where(g => !g.dormant).ToList())
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b)
					{
						if (!b.awoken) AwakeObject(b);
						else if (b.enabled && g.live) Messages.Call(b, "OnEnable", null);
					}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in Tree(go, true).Where(g => !g.dormant).ToList())
				foreach (Component c in g.components.ToArray())
				{
					if (c is Behaviour b && b.awoken && b.enabled) Messages.Call(b, "OnDisable", null);
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.live) Deactivate(go);
				foreach (GameObject g in Tree(go).ToList())
				{
					foreach (Component c in g.components.ToArray()) Kill(c);
					g.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.live) Messages.Call(b, "OnDisable", null);
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is Behaviour b && b.awoken) Messages.Call(b, "OnDestroy", null);
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (c is Behaviour bh) behaviours.Remove(bh);
			c.destroyed = true;
		}

		/// <summary>Ends a scene build: wakes its objects in creation order, as Unity does when a scene loads.</summary>
		internal static void FinishBuild(List<Component> made)
		{
			building = null;
			foreach (GameObject root in roots.ToList())
				foreach (GameObject go in Tree(root)) go.dormant = false;
			foreach (Component c in made) AwakeObject(c);
		}

		/// <summary>One frame of the player loop, dt seconds long before Time.timeScale.</summary>
		internal static void Frame(float dt)
		{
			frame++;
			Time.unscaledDeltaTime = dt;
			// Unlike Unity, where realtimeSinceStartup reads the real clock, here it is simulated:
			// it grows only by each frame's dt, so it stands still between frames and ignores how
			// long a frame really took.
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			SceneManager.Progress();
			Host.RunPosted();
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.started && b.enabled && b.gameObject.live) { b.started = true; Messages.Call(b, "Start", null); }
			// Unlike Unity, no Time.maximumDeltaTime cap applies, so a long frame runs every fixed
			// step it covers: with fixedDeltaTime 0.02 and a scaled dt of 1 second, FixedUpdate is
			// sent 50 times before Update, the 1e-6 slack keeping float rounding from dropping the
			// last step.
			Time.fixedAccumulated += Time.deltaTime;
			while (Time.fixedAccumulated >= Time.fixedDeltaTime - 1e-6f)
			{
				Time.fixedAccumulated -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Send("FixedUpdate");
			}
			Send("Update");
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && !mb.destroyed)
					foreach (Coroutine co in mb.coroutines.ToArray()) co.Resume();
			foreach (Behaviour b in behaviours.ToArray())
				if (b is Animator a && a.enabled && a.gameObject.live) a.Advance(Time.deltaTime);
			Send("LateUpdate");
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb) mb.coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// As Unity's behaviour lists: a behaviour enabled or activated during the pass waits for the
		/// next frame; one disabled during it is skipped.
		/// </summary>
		static void Send(string message)
		{
			foreach (Behaviour b in behaviours.Where(b => b.started && b.enabled && b.gameObject.live).ToArray())
				if (b.enabled && b.gameObject.live) Messages.Call(b, message, null);
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitUntil : YieldInstruction
	{
		internal Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingOn;
		float resumeAt;
		int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal void Resume()
		{
			if (done || steppedFrame == Engine.frame) return;
			if (waitingOn is WaitForSeconds && Time.time < resumeAt) return;
			if (waitingOn is AsyncOperation op && !op.isDone) return;
			if (waitingOn is Coroutine co && !co.done) return;
			if (waitingOn is WaitUntil wu && !wu.predicate()) return;
			Step();
		}

		/// <summary>Runs the routine up to its next yield, entering nested routines at once.</summary>
		internal void Step()
		{
			steppedFrame = Engine.frame;
			waitingOn = null;
			while (stack.Count > 0 && !done)
			{
				bool more;
				try { more = stack.Peek().MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object current = stack.Peek().Current;
				if (current is IEnumerator nested && !(current is WWW)) { stack.Push(nested); continue; }
				waitingOn = current;
				if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}

	/// <summary>Instantiate: copies a hierarchy with every serialized field, pointing references inside it at the copies.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					Serialization.CopyFields(c, (Component)pair.Value, map);
			copy.transform.SetParent(parent, false);
			if (Engine.building == null)
			{
				foreach (GameObject g in Engine.Tree(copy)) g.dormant = false;
				if (copy.live) Engine.Activate(copy);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			copy._activeSelf = source._activeSelf;
			copy.dormant = true;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Serialization.CopyFields(source.transform, copy.transform, map);
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					copy.Add(cc);
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				Engine.roots.Remove(cg);
				cg.transform.SetParentRaw(copy.transform);
			}
			return copy;
		}
	}

	/// <summary>What Unity serializes of a component: public and [SerializeField] fields.</summary>
	static class Serialization
	{
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Unlike Unity, which serializes neither jagged arrays nor lists of lists, this
			// accepts an array or list whose element is itself a one-dimensional array or list, so
			// Instantiate copies such fields too.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsGenericType || t.IsInterface || t.IsAbstract || t.IsPointer || t == typeof(object)) return false;
			return t.IsDefined(typeof(SerializableAttribute)) || t.Namespace == "UnityEngine";
		}

		/// <summary>A new component's null arrays, lists, strings and serializable classes are made empty.</summary>
		internal static void FillDefaults(object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					if (!(v is IList)) FillDefaults(v);
					f.SetValue(target, v);
				}
			}
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			object c = Activator.CreateInstance(v.GetType());
			CopyFields(v, c, map);
			return c;
		}
	}
}

// The engine stand-in's own loop (no Unity type): what the engine's player does each frame. It sends
// the script messages, found by name as the engine does, runs coroutines, Invoke, tweens and the
// fixed physics step, destroys at the end of the frame and clones prefabs. The console player
// (stubs/Player) drives it with Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> sRoots = new List<GameObject>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> sInvokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float due)> sDestroys = new List<(Object, float)>();
		static readonly List<Behaviour> sPendingStart = new List<Behaviour>();
		static List<Action> sLater = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		static float sFixedTime;
		internal static bool sBuilding;
		/// <summary>Called once a frame after Update (DOTween's update).</summary>
		public static event Action OnUpdate;

		/// <summary>All live objects, depth first in hierarchy order.</summary>
		public static IEnumerable<GameObject> AllObjects() => sRoots.ToList().SelectMany(Tree);
		public static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.mChildren.ToList().SelectMany(c => Tree(c.gameObject)));

		/// <summary>Runs the action at the start of the next frame.</summary>
		public static void Later(Action action) { sLater.Add(action); }

		/// <summary>Builds a scene: no message is sent until all of it exists, then Awake and OnEnable run.</summary>
		public static void Build(Action builder)
		{
			bool outer = sBuilding;
			int first = sRoots.Count;
			sBuilding = true;
			try { builder(); }
			finally { sBuilding = outer; }
			if (!outer) foreach (GameObject g in sRoots.Skip(first).ToList()) if (g.activeInHierarchy) Activate(g);
		}

		/// <summary>Makes a template (a prefab): out of every scene, never awake; Instantiate copies it.</summary>
		public static GameObject MakeAsset(GameObject g)
		{
			g.mAsset = true;
			sRoots.Remove(g);
			if (!(g.transform.mParent is null)) { g.transform.mParent.mChildren.Remove(g.transform); g.transform.mParent = null; }
			return g;
		}

		/// <summary>Drops every object, scene, timer and tween: a fresh start (for tests).</summary>
		public static void Reset()
		{
			sRoots.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroys.Clear(); sPendingStart.Clear(); sLater.Clear();
			DG.Tweening.DOTween.sTweenList.Clear();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Reset();
			Unity.Notifications.Android.AndroidNotificationCenter.CancelAllScheduledNotifications();
			Input.EndFrame();
			Time.time = 0; Time.frameCount = 0; sFixedTime = 0;
			Application.isQuitting = false;
		}

		/// <summary>One frame: Start, fixed steps, Update, Invoke, coroutines, tweens, LateUpdate, destroys.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			List<Action> later = sLater;
			sLater = new List<Action>();
			foreach (Action a in later) Try(a);
			SceneManagement.SceneManager.LoadPending();
			RunStarts();
			float frameDelta = Time.deltaTime;
			for (sFixedTime += frameDelta; sFixedTime >= Time.fixedDeltaTime; sFixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime; // as in the engine, within FixedUpdate
				Send("FixedUpdate");
				Time.deltaTime = frameDelta;
				Physics.Step();
			}
			Send("Update");
			RunInvokes();
			RunCoroutines(false);
			OnUpdate?.Invoke();
			Send("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			while (sPendingStart.Count > 0)
			{
				var list = sPendingStart.ToList();
				sPendingStart.Clear();
				foreach (Behaviour b in list)
				{
					if (b.mStarted || b.mDestroyed || !b.isActiveAndEnabled) continue;
					b.mStarted = true;
					Call(b, "Start");
				}
			}
		}

		static void Send(string message)
		{
			foreach (GameObject g in AllObjects().ToList())
				foreach (Behaviour b in g.mComponents.OfType<Behaviour>().ToList())
					if (b.mStarted && !b.mDestroyed && b.isActiveAndEnabled) Call(b, message);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (sMethods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return sMethods[(type, name)] = m;
		}

		/// <summary>Sends a message; an exception in it is logged and the frame goes on.</summary>
		public static object Call(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static void Try(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Wake(Component c)
		{
			if (sBuilding || !(c is Behaviour b) || b.mAwake || b.mDestroyed) return;
			b.mAwake = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.mOn) return;
			b.mOn = true;
			Call(b, "OnEnable");
			if (!b.mStarted) sPendingStart.Add(b);
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.mOn) return;
			b.mOn = false;
			Call(b, "OnDisable");
		}

		internal static void Activate(GameObject g)
		{
			if (sBuilding) return;
			foreach (Component c in g.mComponents.ToList())
			{
				if (!g.activeInHierarchy) return;
				if (c is Behaviour b && !b.mAwake) Wake(b);
				else if (c is Behaviour e && e.enabled) Enable(e);
			}
			foreach (Transform t in g.transform.mChildren.ToList())
				if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.mComponents.ToList())
				if (c is Behaviour b)
				{
					Disable(b);
					if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
			foreach (Transform t in g.transform.mChildren.ToList())
				if (t.gameObject.mActiveSelf) Deactivate(t.gameObject);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { mOwner = owner, mMethod = name };
			c.mStack.Push(routine);
			sCoroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in sCoroutines.ToList())
				if (ReferenceEquals(c.mOwner, owner) && which(c)) { c.mDone = true; sCoroutines.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			while (!c.mDone)
			{
				IEnumerator top = c.mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.mStack.Clear(); }
				if (!more)
				{
					if (c.mStack.Count > 0) c.mStack.Pop();
					if (c.mStack.Count == 0) { c.mDone = true; sCoroutines.Remove(c); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { c.mStack.Push(inner); continue; }
				c.mWait = y;
				c.mWaitUntil = y is WaitForSeconds w ? Time.time + w.mSeconds : Time.frameCount;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in sCoroutines.ToList())
			{
				if (c.mDone) { sCoroutines.Remove(c); continue; }
				if (c.mOwner.mDestroyed || !c.mOwner.gameObject.activeInHierarchy) { c.mDone = true; sCoroutines.Remove(c); continue; }
				if ((c.mWait is WaitForEndOfFrame) != endOfFrame) continue;
				bool ready = c.mWait is WaitForSeconds ? Time.time >= c.mWaitUntil - 1e-4f
					: c.mWait is Coroutine inner ? inner.mDone
					: endOfFrame || Time.frameCount > c.mWaitUntil;
				if (ready) Advance(c);
			}
		}

		// Invoke

		internal static void Invoke(MonoBehaviour owner, string method, float time) { sInvokes.Add((owner, method, Time.time + time)); }

		static void RunInvokes()
		{
			foreach (var i in sInvokes.ToList())
			{
				if (i.owner.mDestroyed) { sInvokes.Remove(i); continue; }
				if (Time.time < i.due - 1e-4f) continue;
				sInvokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// Destroy

		internal static void DestroyLater(Object obj, float t) { sDestroys.Add((obj, Time.time + t)); }

		static void RunDestroys()
		{
			foreach (var d in sDestroys.ToList())
				if (Time.time >= d.due - 1e-4f) { sDestroys.Remove(d); DestroyNow(d.obj); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.mDestroyed) return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				foreach (Transform t in g.transform.mChildren.ToList()) DestroyNow(t.gameObject);
				foreach (Component c in g.mComponents.ToList()) DestroyComponent(c);
				if (g.transform.mParent is null) sRoots.Remove(g); else g.transform.mParent.mChildren.Remove(g.transform);
				g.mDestroyed = true;
			}
			else if (obj is Component c && !(c is Transform)) { if (c is Behaviour b) Disable(b); DestroyComponent(c); c.mGameObject.mComponents.Remove(c); }
			else obj.mDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.mAwake) Call(b, "OnDestroy");
			if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); sInvokes.RemoveAll(i => ReferenceEquals(i.owner, mb)); }
			c.mDestroyed = true;
		}

		// Instantiate

		internal static Object Clone(Object original, Transform parent, Action<Transform> place)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.mScene = parent is null ? SceneManagement.SceneManager.sLoadingScene : null;
			if (parent is null) sRoots.Add(copy);
			else { copy.transform.mParent = parent; parent.mChildren.Add(copy.transform); }
			place?.Invoke(copy.transform);
			if (copy.activeInHierarchy) Activate(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var t = (Transform)Activator.CreateInstance(source.transform.GetType());
			var copy = new GameObject(source.name, t) { mActiveSelf = source.mActiveSelf, layer = source.layer, tag = source.tag };
			map[source] = copy;
			map[source.transform] = t;
			foreach (Component c in source.mComponents.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.mChildren)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.mParent = t;
				t.mChildren.Add(cg.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != typeof(Object) && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = type.Assembly == typeof(Engine).Assembly;
					if (f.IsInitOnly || f.IsNotSerialized || (engine && f.DeclaringType == typeof(Component))) continue;
					if (engine && f.DeclaringType == typeof(Transform) && (f.Name == "mParent" || f.Name == "mChildren")) continue;
					if (!engine && !f.IsPublic) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in list) n.Add(CopyValue(o, map));
				return n;
			}
			if (v is Events.UnityEventBase || v.GetType().IsSerializable && v.GetType().GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
			{
				object n = Activator.CreateInstance(v.GetType());
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}

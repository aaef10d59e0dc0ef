// Stand-in for the Unity engine's object model: Object (a destroyed object equals null and is false),
// GameObject with its active flags and components, Component, Behaviour and MonoBehaviour with
// coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		string mName;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.mDestroyed, bn = b is null || b.mDestroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.mDestroyed;
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && mDestroyed);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives the bare name, while Unity's ToString adds the type in parentheses, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) Engine.DestroyLater(obj, t); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null);
		/// <summary>The copy is at this world position and rotation before its Awake.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			(T)Engine.Clone(original, parent, t => { t.position = position; t.rotation = rotation; });
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mAsset;
		internal string mScene;
		public int layer;
		public string tag = "Untagged";

		internal GameObject(string name, Transform t) { this.name = name; Attach(t); }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			mScene = SceneManagement.SceneManager.sLoadingScene;
			var t = components.Any(c => typeof(RectTransform).IsAssignableFrom(c)) ? new RectTransform() : new Transform();
			Attach(t);
			Engine.sRoots.Add(this);
			foreach (Type c in components) if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
		}

		internal void Attach(Component c) { c.mGameObject = this; c.name = name; mComponents.Add(c); }

		public Transform transform => (Transform)mComponents[0];
		public GameObject gameObject => this;
		public bool activeSelf => mActiveSelf;
		public bool activeInHierarchy => mActiveSelf && !mDestroyed && (transform.parent is null ? !mAsset : transform.parent.gameObject.activeInHierarchy);
		public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject.mScene);
		public override string name { get => base.name; set { base.name = value; foreach (var c in mComponents) c.name = value; } }

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (now && !was) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		/// <summary>
		/// Any string is compared as it is, while Unity also checks that the tag is defined and
		/// reports an error when it is not.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => mComponents.Where(c => !c.mDestroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> list)
		{
			if (!inactive && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			foreach (Transform child in g.transform.mChildren.ToArray()) Collect(child.gameObject, inactive, list);
		}
		/// <summary>
		/// Walks up through inactive parents too, while Unity's GetComponentInParent without
		/// arguments returns only components on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !(t is null); t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		public GameObject gameObject => mGameObject;
		public Transform transform => mGameObject.transform;
		public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
		public bool CompareTag(string t) => mGameObject.tag == t;
		public T GetComponent<T>() => mGameObject.GetComponent<T>();
		public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		[NonSerialized] internal bool mAwake, mStarted, mOn;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (!mAwake || !gameObject.activeInHierarchy) return;
				if (value) Engine.Enable(this); else Engine.Disable(this);
			}
		}
		public bool isActiveAndEnabled => mEnabled && gameObject.activeInHierarchy;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mMethod;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal float mWaitUntil;
		internal bool mDone;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, routine?.GetType().Name);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.mStack.Contains(routine)); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.mMethod == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

}

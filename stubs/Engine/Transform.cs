// Stand-in for the Unity engine's Transform and RectTransform: local values, the world values
// through the parent chain, the child list, and RectTransform's anchors (zero offsets between
// anchors 0 and 1 stretch to the parent's rect).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public virtual Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public Transform root => mParent is null ? this : mParent.root;
		public int childCount => mChildren.Count;
		public Transform GetChild(int index) => mChildren[index];
		public IEnumerator GetEnumerator() => mChildren.ToList().GetEnumerator();

		public Vector3 position
		{
			get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent is null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotation, which Unity's lossyScale takes
		/// into account.
		/// </summary>
		public Vector3 lossyScale => mParent is null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return mParent is null ? q : mParent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			if (!(mParent is null)) w = mParent.InverseTransformPoint(w);
			Vector3 q = Quaternion.Inverse(localRotation) * (w - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, mParent)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (mParent is null) gameObject.mScene = gameObject.scene.name;
			if (mParent is null) Engine.sRoots.Remove(gameObject); else mParent.mChildren.Remove(this);
			mParent = p;
			if (p is null) Engine.sRoots.Add(gameObject); else p.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (now && !was) Engine.Activate(gameObject);
			else if (was && !now) Engine.Deactivate(gameObject);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.mChildren.FirstOrDefault(c => c.name == part && !c.mDestroyed);
				if (t is null) return null;
			}
			return t;
		}
		/// <summary>
		/// A root object keeps its place, while Unity moves it to the end of its scene's root
		/// order.
		/// </summary>
		public void SetAsLastSibling() { if (!(mParent is null)) { mParent.mChildren.Remove(this); mParent.mChildren.Add(this); } }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition;
		float mZ;

		Rect ParentRect => mParent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
					pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
			}
		}

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				Vector2 size = new Vector2(pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		public override Vector3 localPosition
		{
			get { Vector2 p = AnchorReference + anchoredPosition; return new Vector3(p.x, p.y, mZ); }
			set { anchoredPosition = (Vector2)value - AnchorReference; mZ = value.z; }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set
			{
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}
	}
}

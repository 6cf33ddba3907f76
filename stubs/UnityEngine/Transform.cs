// Stand-in for UnityEngine.Transform and RectTransform: parents and children, Find/FindChild by name or path,
// positions (a child's position is its parent's plus its local one; no rotation or scale is applied).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parent_;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parent_; } set { SetParent (value); } }
		public Transform root { get { Transform t = this; while (t.parent_ != null) t = t.parent_; return t; } }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}

		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		/// <summary>
		/// rotation and eulerAngles are the local angles here; in Unity they are world values that
		/// include the parents'.
		/// </summary>
		public Quaternion rotation { get { return Quaternion.Euler (localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			if (p == parent_)
				return;
			Vector3 world = position;
			bool wasRoot = parent_ == null;
			if (parent_ != null)
				parent_.children.Remove (this);
			parent_ = p;
			if (p != null) {
				p.children.Add (this);
				if (wasRoot)
					Engine.Disown (gameObject);
			} else if (gameObject.inScene) {
				Engine.Adopt (gameObject);
			}
			if (worldPositionStays)
				position = world;
			if (gameObject.InScene)
				Engine.Refresh (gameObject);
		}

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.gameObject.name == part && !c.destroyed);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild (string path) { return Find (path); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// anchoredPosition maps straight to localPosition here; Unity measures it from the anchor
		/// reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3 (value.x, value.y, localPosition.z); } }
	}
}

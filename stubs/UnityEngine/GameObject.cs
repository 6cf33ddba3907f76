// Stand-in for UnityEngine.GameObject: components, tags, SetActive/activeSelf/activeInHierarchy,
// GameObject.Find (active objects by name, "a/b" paths), SendMessage by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf_ = true;
		internal bool inScene;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject (string name) : this (name, false) { }

		internal GameObject (string name, bool detached)
		{
			this.name = name;
			// Every object gets a RectTransform here, so GetComponent<RectTransform> never gives
			// null, unlike Unity, where a new GameObject has a plain Transform.
			transform = new RectTransform ();
			Attach (transform);
			if (!detached) {
				inScene = true;
				Engine.Adopt (this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool InScene { get { return transform.root.gameObject.inScene; } }

		internal void Attach (Component c)
		{
			c.gameObject_ = this;
			components.Add (c);
		}

		public void SetActive (bool value)
		{
			if (value == activeSelf_)
				return;
			activeSelf_ = value;
			Engine.Refresh (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t, true);
			Attach (c);
			Engine.Refresh (this, c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }
		public Component GetComponent (Type t) { return components.FirstOrDefault (c => t.IsInstanceOfType (c) && !c.destroyed); }
		public T[] GetComponents<T> () { return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray (); }

		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			var list = new List<T> ();
			Collect (this, includeInactive, list);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy)
				return;
			list.AddRange (g.GetComponents<T> ());
			foreach (Transform t in g.transform.children.ToList ())
				Collect (t.gameObject, includeInactive, list);
		}

		/// <summary>
		/// Inactive objects on the way up are searched too, unlike Unity's
		/// GetComponentInParent&lt;T&gt;(), which by default returns only components on active
		/// objects.
		/// </summary>
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public bool CompareTag (string t) { return tag == t; }

		public void SendMessage (string method) { SendMessage (method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, SendMessageOptions options) { SendMessage (method, null, options); }

		public void SendMessage (string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour> ())
				found |= Engine.Call (m, method, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + method + " has no receiver! (" + name + ")");
		}

		/// <summary>
		/// Slashes are trimmed first, so "/a" matches any active object named a, unlike Unity,
		/// where a leading slash limits the search to root objects.
		/// </summary>
		public static GameObject Find (string path)
		{
			string[] parts = path.Trim ('/').Split ('/');
			foreach (GameObject g in Engine.AllObjects ()) {
				if (g.name != parts [0] || !g.activeInHierarchy)
					continue;
				if (parts.Length == 1)
					return g;
				Transform t = g.transform.Find (string.Join ("/", parts.Skip (1)));
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObject_;
		internal bool awoken, started, onCalled;

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }
		public override string name { get { return gameObject_ != null ? gameObject_.name : base.name; } set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; } }
		public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }

		public T GetComponent<T> () { return gameObject_.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject_.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject_.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject_.GetComponentInParent<T> (); }
		public bool CompareTag (string t) { return gameObject_.CompareTag (t); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;

		public bool enabled {
			get { return enabled_; }
			set {
				if (enabled_ == value)
					return;
				enabled_ = value;
				if (gameObject_ != null)
					Engine.Refresh (gameObject_, this);
			}
		}

		public bool isActiveAndEnabled { get { return enabled_ && gameObject_.activeInHierarchy; } }
	}
}

// Stand-in for UnityEngine.Object: Unity's null rule (a destroyed object == null), Destroy at the end of
// the frame, DontDestroyOnLoad, Instantiate (deep copy of a GameObject tree, inner references pointed at
// the copy, named NAME(Clone)) and FindObjectOfType over the active objects of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		internal bool destroyPending;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = Dead (a), bn = Dead (b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !Dead (o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : (o == null && Dead (this)); }
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object o) { Destroy (o, 0); }

		public static void Destroy (Object o, float t)
		{
			if (Dead (o) || o.destroyPending)
				return;
			if (t > 0) {
				Device.Later (t, () => Destroy (o));
				return;
			}
			o.destroyPending = true;
			Engine.toDestroy.Add (o);
		}

		public static void DontDestroyOnLoad (Object o)
		{
			// The flag goes on the root of the object's tree, whatever object is passed; Unity
			// applies DontDestroyOnLoad only to root objects and components on them, and warns
			// otherwise.
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }
		public static Object FindObjectOfType (Type t) { return Engine.FindAll (t).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return Engine.FindAll (typeof(T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type t) { return Engine.FindAll (t).ToArray (); }

		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone (original, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone (original, position, rotation); }
	}

	// Deep copy for Instantiate.
	static class Cloner
	{
		public static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object> ();
			GameObject copy = CopyTree (src, map);
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			copy.inScene = true;
			Engine.Adopt (copy);
			Engine.Refresh (copy);
			return original is GameObject ? (Object)copy : (Object)map [original];
		}

		static GameObject CopyTree (GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject (src.name, true);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf_ = src.activeSelf_;
			map [src] = go;
			map [src.transform] = go.transform;
			foreach (Component c in src.components) {
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				go.Attach (n);
				map [c] = n;
			}
			foreach (Transform child in src.transform.children.ToList ()) {
				GameObject cc = CopyTree (child.gameObject, map);
				cc.transform.SetParent (go.transform, false);
			}
			return go;
		}

		static void CopyFields (Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType (); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField> () == null)
						continue;
					if (f.IsNotSerialized || f.IsInitOnly)
						continue;
					f.SetValue (to, Value (f.GetValue (from), map, 0));
				}
			}
		}

		static object Value (object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType ().IsPrimitive || v.GetType ().IsEnum || depth > 8)
				return v;
			object m;
			if (v is Object)
				return map.TryGetValue (v, out m) ? m : v;
			if (v is Array) {
				Array a = (Array)v, n = Array.CreateInstance (v.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue (Value (a.GetValue (i), map, depth + 1), i);
				return n;
			}
			if (v is IList && v.GetType ().IsGenericType) {
				IList n = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in (IList)v)
					n.Add (Value (e, map, depth + 1));
				return n;
			}
			Type t = v.GetType ();
			if (t.IsSerializable && !t.IsValueType && t.GetConstructor (Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance (t);
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public))
					f.SetValue (n, Value (f.GetValue (v), map, depth + 1));
				return n;
			}
			return v;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}

// Stand-in for UnityEngine.SceneManagement (LoadScene(0) builds the scene again through the host's builder,
// at the end of the frame), JsonUtility (real JSON through System.Text.Json) and UnityEngine.Analytics
// (each custom event is appended to the log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The index is ignored and the scene is built again; Unity loads the scene with that build
		/// index.
		/// </summary>
		public static void LoadScene (int index) { Engine.RequestLoad (); }
	}
}

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Sets the public (and [SerializeField]) fields that the JSON names, leaving the others as they are.
		public static void FromJsonOverwrite (string json, object target) { Fill (target, JsonNode.Parse (json)); }

		static IEnumerable<FieldInfo> Fields (Type t)
		{
			return t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where (f => (f.IsPublic || f.GetCustomAttribute<SerializeField> () != null) && !f.IsNotSerialized && !f.IsInitOnly);
		}

		static void Fill (object target, JsonNode node)
		{
			JsonObject obj = node as JsonObject;
			if (obj == null)
				return;
			foreach (FieldInfo f in Fields (target.GetType ())) {
				JsonNode v;
				if (obj.TryGetPropertyValue (f.Name, out v))
					f.SetValue (target, Read (f.FieldType, v, f.GetValue (target)));
			}
		}

		static object Read (Type t, JsonNode v, object current)
		{
			if (v == null)
				return t.IsValueType ? Activator.CreateInstance (t) : null;
			if (t == typeof(string))
				return v.GetValue<string> ();
			if (t.IsEnum)
				return v.GetValueKind () == JsonValueKind.String ? Enum.Parse (t, v.GetValue<string> ()) : Enum.ToObject (t, v.GetValue<int> ());
			if (t.IsPrimitive || t == typeof(decimal))
				return v.GetValueKind () == JsonValueKind.True || v.GetValueKind () == JsonValueKind.False
					? Convert.ChangeType (v.GetValue<bool> (), t)
					: Convert.ChangeType (v.GetValue<double> (), t, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom (t))
				return current;
			if (t.IsArray) {
				JsonArray a = (JsonArray)v;
				Array n = Array.CreateInstance (t.GetElementType (), a.Count);
				for (int i = 0; i < a.Count; i++)
					n.SetValue (Read (t.GetElementType (), a [i], Element (current, i)), i);
				return n;
			}
			if (typeof(IList).IsAssignableFrom (t) && t.IsGenericType) {
				JsonArray a = (JsonArray)v;
				IList n = (IList)Activator.CreateInstance (t);
				for (int i = 0; i < a.Count; i++)
					n.Add (Read (t.GetGenericArguments () [0], a [i], Element (current, i)));
				return n;
			}
			object o = current ?? Activator.CreateInstance (t);
			Fill (o, v);
			return o;
		}

		static object Element (object list, int i)
		{
			IList l = list as IList;
			return l != null && i < l.Count ? l [i] : null;
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static readonly List<string> events = new List<string> ();

		/// <summary>
		/// Nothing is sent and the result is always Ok; Unity's call can return other results.
		/// </summary>
		public static AnalyticsResult CustomEvent (string name, IDictionary<string, object> data)
		{
			string line = name + (data == null ? "" : " " + string.Join (", ", data.Select (p => p.Key + "=" + p.Value)));
			events.Add (line);
			Debug.Log ("Analytics: " + line);
			return AnalyticsResult.Ok;
		}
	}
}

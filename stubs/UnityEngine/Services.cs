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
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene (int index) { Engine.RequestLoad (); }
		public static void LoadScene (string name) { Engine.RequestLoad (); }
		public static Scene GetActiveScene () { return new Scene { buildIndex = 0, name = "Main" }; }
	}
}

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Sets the public (and [SerializeField]) fields that the JSON names, leaving the others as they are.
		public static void FromJsonOverwrite (string json, object target) { Fill (target, JsonNode.Parse (json)); }

		public static T FromJson<T> (string json) { return (T)Read (typeof(T), JsonNode.Parse (json), null); }

		public static string ToJson (object o) { return ToJson (o, false); }

		public static string ToJson (object o, bool pretty)
		{
			return Write (o, 0).ToJsonString (new JsonSerializerOptions { WriteIndented = pretty });
		}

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

		static JsonNode Write (object o, int depth)
		{
			if (o == null || depth > 10)
				return null;
			Type t = o.GetType ();
			if (o is string || t.IsPrimitive || t.IsEnum)
				return JsonValue.Create (t.IsEnum ? (object)Convert.ToInt32 (o) : o).DeepClone ();
			if (o is Object)
				return JsonValue.Create (((Object)o).name);
			if (o is IEnumerable) {
				var a = new JsonArray ();
				foreach (object e in (IEnumerable)o)
					a.Add (Write (e, depth + 1));
				return a;
			}
			var obj = new JsonObject ();
			foreach (FieldInfo f in Fields (t))
				obj [f.Name] = Write (f.GetValue (o), depth + 1);
			return obj;
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

	public static class Analytics
	{
		public static readonly List<string> events = new List<string> ();

		public static AnalyticsResult CustomEvent (string name) { return CustomEvent (name, null); }

		public static AnalyticsResult CustomEvent (string name, IDictionary<string, object> data)
		{
			string line = name + (data == null ? "" : " " + string.Join (", ", data.Select (p => p.Key + "=" + p.Value)));
			events.Add (line);
			Debug.Log ("Analytics: " + line);
			return AnalyticsResult.Ok;
		}
	}
}

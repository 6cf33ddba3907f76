// Builds the game's scene in code, as the Unity player loads it: the objects of host/GameData.json
// ("scene") with their scripts, named children and links, blank objects for the engine-typed fields
// that nothing else fills, the animation clips' end events, then the inspector values ("values").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Scene
	{
		static JsonObject data;
		static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject> ();
		static readonly Assembly game = typeof(GameManager).Assembly;
		static readonly HashSet<object> linked = new HashSet<object> ();

		public static JsonObject Data {
			get {
				if (data == null)
					data = (JsonObject)JsonNode.Parse (File.ReadAllText (System.IO.Path.Combine (AppContext.BaseDirectory, "GameData.json")));
				return data;
			}
		}

		public static void Build ()
		{
			named.Clear ();
			linked.Clear ();
			Each (Make);
			foreach (var v in (JsonObject)Data ["values"]) {
				Type t = TypeOf (v.Key);
				foreach (Component c in Scripts (t))
					JsonUtility.FromJsonOverwrite (v.Value.ToJsonString (), c);
			}
			Each (Link);
			foreach (MonoBehaviour m in AllComponents ().OfType<MonoBehaviour> ().ToList ())
				FillBlanks (m);
			// "blanks": "Type.field": N gives an engine-typed list or array N blank entries (art the code indexes), a list of
			// data rows N rows with blank engine fields.
			foreach (var b in (JsonObject)Data ["blanks"]) {
				string[] parts = b.Key.Split ('.');
				Type t = TypeOf (parts [0]);
				foreach (MonoBehaviour m in Scripts (t)) {
					FieldInfo f = t.GetField (parts [1]);
					// An array gets N slots, blank as the inspector's.
					if (f.FieldType.IsArray) {
						Array a = Array.CreateInstance (f.FieldType.GetElementType (), (int)b.Value);
						for (int k = 0; k < a.Length; k++)
							a.SetValue (Blank (m, parts [1] + k, f.FieldType.GetElementType ()), k);
						f.SetValue (m, a);
						continue;
					}
					IList list = (IList)f.GetValue (m);
					Type et = f.FieldType.GetGenericArguments () [0];
					while (list.Count < (int)b.Value)
						list.Add (Engine (et) ? Blank (m, parts [1] + list.Count, et) : DataObject (m, parts [1] + list.Count, et, null));
				}
			}
			// "inactive": "Type.field" objects that the scene starts hidden; "disabled": components it starts off.
			foreach (JsonNode n in (JsonArray)Data ["inactive"])
				foreach (object v in Fields ((string)n))
					((GameObject)v).SetActive (false);
			foreach (JsonNode n in (JsonArray)Data ["disabled"])
				foreach (object v in Fields ((string)n))
					((Behaviour)v).enabled = false;
			Each ((o, i) => {
				if (o ["active"] != null && !(bool)o ["active"])
					named [Name (o, i)].SetActive (false);
			});
		}

		// Each object of the scene list, each copy of a counted one numbered from 1.
		static void Each (Action<JsonObject, int> action)
		{
			foreach (JsonObject o in ((JsonArray)Data ["scene"]).Cast<JsonObject> ())
				for (int i = 1; i <= (o ["count"] != null ? (int)o ["count"] : 1); i++)
					action (o, i);
		}

		// The scene's scripts of exactly that type.
		static List<Component> Scripts (Type t)
		{
			return AllComponents ().Where (c => c.GetType () == t).ToList ();
		}

		static IEnumerable<object> Fields (string typeField)
		{
			string[] parts = typeField.Split ('.');
			Type t = TypeOf (parts [0]);
			// "Type.field.member": a member of the script's data object.
			return Scripts (t).Select (c => t.GetField (parts [1]).GetValue (c))
				.Select (v => parts.Length > 2 ? v.GetType ().GetField (parts [2]).GetValue (v) : v).ToList ();
		}

		static string Name (JsonObject o, int i) { return ((string)o ["name"]).Replace ("{i}", i.ToString ()); }

		static Type TypeOf (string name)
		{
			return game.GetType (name) ?? typeof(Object).Assembly.GetTypes ().FirstOrDefault (t => t.FullName == name || (t.Name == name && t.Namespace != null && t.Namespace.StartsWith ("UnityEngine")))
				?? typeof(Object).Assembly.GetTypes ().First (t => t.FullName.EndsWith ("." + name));
		}

		// An object of the scene: its scripts, its tag, its named children; a prefab is kept out of the scene.
		static void Make (JsonObject o, int i)
		{
			string name = Name (o, i);
			GameObject parent = o ["parent"] != null ? Path ((string)o ["parent"]) : null;
			GameObject g = parent != null ? Child (parent, name) : Blank (name, null);
			if (o ["tag"] != null)
				g.tag = (string)o ["tag"];
			named [name] = g;
			foreach (JsonNode s in (JsonArray)o ["scripts"] ?? new JsonArray ())
				Script (g, (string)s);
			if (o ["popup"] != null)
				Popup (g, (string)o ["close"]);
			foreach (JsonNode c in (JsonArray)o ["children"] ?? new JsonArray ())
				Child (g, (string)c);
			// "clips": {"path": {"trigger": "Method"}}: the Animator at the path ("." this object) sends Method at the clip's end.
			foreach (var c in (JsonObject)o ["clips"] ?? new JsonObject ())
				foreach (var t in (JsonObject)c.Value)
					(c.Key == "." ? g : Child (g, c.Key)).GetComponent<Animator> ().SetClip (t.Key, null, (string)t.Value, true);
			if (o ["prefab"] != null)
				UnityEngine.Engine.MakePrefab (g);
		}

		// "Type" adds the script to the object, "path/Type" to the named child.
		static Component Script (GameObject g, string s)
		{
			int slash = s.LastIndexOf ('/');
			if (slash > 0)
				g = Child (g, s.Substring (0, slash));
			Type t = TypeOf (s.Substring (slash + 1));
			return g.GetComponent (t) ?? g.AddComponent (t);
		}

		// A popup: with the Root child whose out-animations hide it again; "close": "Type.Method" names
		// its close button, which the back key presses.
		static void Popup (GameObject g, string close)
		{
			GameObject root = Child (g, "Root");
			root.AddComponent<disablePopupScript> ();
			root.GetComponent<Animator> ().SetClip ("*Out*", null, "HidePopup", true);
			if (close == null)
				return;
			BackKeyPopup back = root.AddComponent<BackKeyPopup> ();
			back.closeTarget = AllComponents ().First (c => c.GetType ().Name == close.Split ('.') [0]).gameObject;
			back.closeMethod = close.Split ('.') [1];
		}

		// Links: "Type.field": "path" sets the field of that script (on this object, "child/Type.field" on that
		// child, else the scene's) to the object at the path ("." this object, "/name/..." from a named object,
		// else a child of this one) or to its component of the field's type; a list field gets it added.
		// "Type.field.member" sets a member of the script's data object.
		static void Link (JsonObject o, int i)
		{
			GameObject g = named [Name (o, i)];
			foreach (var l in (JsonObject)o ["links"] ?? new JsonObject ()) {
				string target = ((string)l.Value).Replace ("{i}", i.ToString ());
				string[] parts = l.Key.Split ('.');
				int slash = parts [0].LastIndexOf ('/');
				Type t = TypeOf (parts [0].Substring (slash + 1));
				object owner = (slash > 0 ? Child (g, parts [0].Substring (0, slash)) : g).GetComponent (t) ?? AllComponents ().First (c => t.IsInstanceOfType (c));
				// "Type.field.member": a member of the script's data object.
				if (parts.Length > 2) {
					FieldInfo df = t.GetField (parts [1]);
					object data = df.GetValue (owner) ?? Activator.CreateInstance (df.FieldType);
					df.SetValue (owner, data);
					linked.Add (data);
					owner = data;
				}
				GameObject value = target == "." ? g : target.StartsWith ("/") ? Path (target.Substring (1)) : Child (g, target);
				Set (owner, parts [parts.Length - 1], value);
			}
			// "set" fills the script on this object or on its named child; "{i-1}" counts from 0.
			foreach (var v in (JsonObject)o ["set"] ?? new JsonObject ())
				JsonUtility.FromJsonOverwrite (v.Value.ToJsonString ().Replace ("\"{i}\"", i.ToString ()).Replace ("\"{i-1}\"", (i - 1).ToString ()),
					g.GetComponentsInChildren<Component> (true).First (c => c.GetType () == TypeOf (v.Key)));
		}

		static IEnumerable<Component> AllComponents ()
		{
			return named.Values.SelectMany (g => g.GetComponentsInChildren<Component> (true)).Distinct ();
		}

		static void Set (object owner, string field, GameObject value)
		{
			FieldInfo f = owner.GetType ().GetField (field);
			Type ft = f.FieldType;
			Type et = ft.IsGenericType ? ft.GetGenericArguments () [0] : ft.IsArray ? ft.GetElementType () : null;
			object v (Type type) { return type == typeof(GameObject) ? (object)value : value.GetComponent (type); }
			if (et != null && ft.IsGenericType && !typeof(Object).IsAssignableFrom (et) && et != typeof(GameObject)) {
				// A list of data rows: the first row without an object gets it, else a new row.
				IList list = (IList)f.GetValue (owner);
				FieldInfo rf = et.GetFields ().First (x => x.FieldType == typeof(GameObject));
				object row = list.Cast<object> ().FirstOrDefault (r => rf.GetValue (r) == null);
				if (row == null)
					list.Add (row = Activator.CreateInstance (et));
				rf.SetValue (row, value);
			} else if (et != null && ft.IsGenericType) {
				IList list = (IList)f.GetValue (owner) ?? (IList)Activator.CreateInstance (ft);
				list.Add (v (et));
				f.SetValue (owner, list);
			} else if (et != null) {
				Array old = (Array)f.GetValue (owner) ?? Array.CreateInstance (et, 0);
				Array n = Array.CreateInstance (et, old.Length + 1);
				old.CopyTo (n, 0);
				n.SetValue (v (et), old.Length);
				f.SetValue (owner, n);
			} else
				f.SetValue (owner, v (ft));
		}

		// An object by path: the first part names an object of the scene, the rest its children.
		static GameObject Path (string path)
		{
			string[] parts = path.Split ('/');
			GameObject g = named [parts [0]];
			return parts.Length == 1 ? g : Child (g, string.Join ("/", parts.Skip (1)));
		}

		// The named child at the path, made blank where it is missing.
		static GameObject Child (GameObject g, string path)
		{
			foreach (string part in path.Split ('/')) {
				Transform t = g.transform.Find (part);
				g = t != null ? t.gameObject : Blank (part, g.transform);
			}
			return g;
		}

		// A blank object: art and text holders that the scripts read, nothing drawn.
		static GameObject Blank (string name, Transform parent)
		{
			var g = new GameObject (name);
			g.transform.SetParent (parent, false);
			g.AddComponent<Text> ();
			g.AddComponent<Image> ();
			g.AddComponent<Button> ();
			g.AddComponent<TextMesh> ();
			g.AddComponent<MeshRenderer> ();
			g.AddComponent<AudioSource> ();
			g.AddComponent<SpriteRenderer> ();
			g.AddComponent<Animator> ();
			return g;
		}

		// Engine-typed fields that nothing set get blank objects, children of the script's object
		// (a field named ...Pref or ...PF gets a blank prefab), and so do the empty slots of their arrays;
		// a field of one of the game's scripts gets the scene's one, as the inspector would.
		static void FillBlanks (MonoBehaviour m)
		{
			foreach (FieldInfo f in m.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				object v = f.GetValue (m);
				if (t.IsArray && v != null && Engine (t.GetElementType ())) {
					Array a = (Array)v;
					for (int k = 0; k < a.Length; k++)
						if ((Object)a.GetValue (k) == null)
							a.SetValue (Blank (m, f.Name + k, t.GetElementType ()), k);
				} else if (t.Assembly == game && typeof(MonoBehaviour).IsAssignableFrom (t) && (Object)v == null) {
					f.SetValue (m, AllComponents ().FirstOrDefault (c => c.GetType () == t && UnityEngine.Engine.AllObjects ().Contains (c.gameObject)));
				} else if (Engine (t) && (Object)v == null) {
					f.SetValue (m, Blank (m, f.Name, t));
				} else if ((v == null || linked.Contains (v)) && t.IsSerializable && t.IsClass && t.Assembly == game && t.GetConstructor (Type.EmptyTypes) != null) {
					f.SetValue (m, DataObject (m, f.Name, t, v));
				}
			}
		}

		// The inspector makes the script's serializable data objects; their engine fields that nothing set get blanks.
		static object DataObject (MonoBehaviour m, string name, Type t, object o)
		{
			o = o ?? Activator.CreateInstance (t);
			foreach (FieldInfo x in t.GetFields ().Where (x => Engine (x.FieldType) && (Object)x.GetValue (o) == null))
				x.SetValue (o, Blank (m, name + "/" + x.Name, x.FieldType));
			return o;
		}

		static bool Engine (Type t)
		{
			return t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom (t) && !t.IsAbstract;
		}

		static Object Blank (MonoBehaviour m, string name, Type t)
		{
			if (typeof(Component).IsAssignableFrom (t)) {
				GameObject g = Child (m.gameObject, name);
				return g.GetComponent (t) ?? g.AddComponent (t);
			}
			if (t == typeof(GameObject) && (name.Contains ("Pref") || name.EndsWith ("PF"))) {
				GameObject g = Blank (name, null);
				UnityEngine.Engine.MakePrefab (g);
				return g;
			}
			if (t == typeof(GameObject)) {
				GameObject g = Child (m.gameObject, name);
				if (name.EndsWith ("Popup") || name.EndsWith ("popup")) {
					Popup (g, null);
					g.SetActive (false);
				}
				return g;
			}
			if (t.GetConstructor (Type.EmptyTypes) == null)
				return null;
			Object o = (Object)Activator.CreateInstance (t);
			o.name = name;
			return o;
		}
	}
}

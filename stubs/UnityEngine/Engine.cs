// Stand-in for the Unity player's loop: the scene's objects, the lifecycle messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnApplicationPause/Focus/Quit), invokes, coroutines,
// destroy at the end of the frame and the scene load that SceneManager.LoadScene asks for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject> ();
		static readonly List<MonoBehaviour> tracked = new List<MonoBehaviour> ();
		internal static readonly List<Object> toDestroy = new List<Object> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static bool loading, loadPending;

		// Builds the scene's objects; set by the host, called for every load of scene 0.
		public static Action SceneBuilder;

		// Bumped by every change of the scene's objects, their activity or their components.
		internal static int version;
		static int runningVersion = -1;
		static List<MonoBehaviour> running;

		internal static void Adopt (GameObject g) { version++; if (!roots.Contains (g)) roots.Add (g); }
		internal static void Disown (GameObject g) { version++; roots.Remove (g); }

		// Keeps an object out of the scene, as a prefab: not found, not updated, copied by Instantiate.
		public static void MakePrefab (GameObject g)
		{
			g.transform.SetParent (null);
			g.inScene = false;
			Disown (g);
		}

		public static IEnumerable<GameObject> AllObjects ()
		{
			var list = new List<GameObject> ();
			foreach (GameObject r in roots.ToList ())
				Walk (r, list);
			return list;
		}

		static void Walk (GameObject g, List<GameObject> list)
		{
			if (g.destroyed)
				return;
			list.Add (g);
			foreach (Transform c in g.transform.children.ToList ())
				Walk (c.gameObject, list);
		}

		internal static IEnumerable<Object> FindAll (Type t)
		{
			foreach (GameObject g in AllObjects ()) {
				if (!g.activeInHierarchy)
					continue;
				if (t.IsInstanceOfType (g))
					yield return g;
				foreach (Component c in g.components.ToList ())
					if (t.IsInstanceOfType (c) && !c.destroyed)
						yield return c;
			}
		}

		// Brings the components of g's tree (or only c) to the state its activity asks for:
		// Awake once active, OnEnable/OnDisable as it turns on or off; coroutines stop when inactive.
		internal static void Refresh (GameObject g, Component only = null)
		{
			version++;
			if (loading || !g.InScene || g.destroyed)
				return;
			var list = new List<GameObject> ();
			if (only != null)
				list.Add (g);
			else
				Walk (g, list);
			foreach (GameObject go in list) {
				foreach (Component c in (only != null ? new List<Component> { only } : go.components.ToList ())) {
					if (c.destroyed)
						continue;
					if (go.activeInHierarchy && !c.awoken) {
						c.awoken = true;
						Message (c, "Awake");
					}
					bool on = c.awoken && go.activeInHierarchy && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled);
					if (on && !c.onCalled) {
						c.onCalled = true;
						Message (c, "OnEnable");
					} else if (!on && c.onCalled) {
						c.onCalled = false;
						Message (c, "OnDisable");
					}
					if (!go.activeInHierarchy && c is MonoBehaviour)
						((MonoBehaviour)c).StopAllCoroutines ();
				}
			}
		}

		internal static void Track (MonoBehaviour m) { if (!tracked.Contains (m)) tracked.Add (m); }

		static MethodInfo Method (Type t, string name, bool withArg)
		{
			string key = t.FullName + ":" + name + ":" + withArg;
			MethodInfo mi;
			if (methods.TryGetValue (key, out mi))
				return mi;
			for (Type x = t; x != null && mi == null; x = x.BaseType)
				mi = x.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (m => m.Name == name && m.GetParameters ().Length <= (withArg ? 1 : 0))
					.OrderByDescending (m => m.GetParameters ().Length).FirstOrDefault ();
			methods [key] = mi;
			return mi;
		}

		// A lifecycle message: called if the script has it.
		static object Message (Component c, string name, params object[] args)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null)
				return null;
			MethodInfo mi = Method (m.GetType (), name, args.Length > 0);
			if (mi == null)
				return null;
			try {
				return mi.Invoke (m, mi.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Exception (e.InnerException, m);
				return null;
			}
		}

		// Calls a method by name (SendMessage); false when the script has none.
		internal static bool Call (MonoBehaviour m, string name, object arg, bool hasArg)
		{
			MethodInfo mi = Method (m.GetType (), name, hasArg && arg != null);
			if (mi == null)
				return false;
			try {
				mi.Invoke (m, mi.GetParameters ().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Exception (e.InnerException, m);
			}
			return true;
		}

		// Invoke and StartCoroutine(string): a missing method logs an error and the game goes on.
		internal static object CallResult (MonoBehaviour m, string name, object arg, bool hasArg)
		{
			MethodInfo mi = Method (m.GetType (), name, hasArg);
			if (mi == null) {
				Debug.LogError ("Trying to Invoke method: " + m.GetType ().Name + "." + name + " couldn't be called.");
				return null;
			}
			try {
				return mi.Invoke (m, mi.GetParameters ().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Exception (e.InnerException, m);
				return null;
			}
		}

		public static readonly List<Exception> Exceptions = new List<Exception> ();

		internal static void Exception (Exception e, Object context)
		{
			Exceptions.Add (e);
			Debug.LogError ("Exception in " + (context != null ? context.GetType ().Name : "?") + ": " + e);
		}

		static List<MonoBehaviour> Running ()
		{
			if (runningVersion == version)
				return running;
			var list = new List<MonoBehaviour> ();
			foreach (GameObject g in AllObjects ())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList ())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed && c.awoken)
							list.Add ((MonoBehaviour)c);
			runningVersion = version;
			return running = list;
		}

		static bool Live (MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy && m.gameObject.InScene; }

		// One frame of the player's loop.
		public static void Frame (float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			List<MonoBehaviour> running = Running ();
			foreach (MonoBehaviour m in running) {
				if (!m.started && Live (m)) {
					m.started = true;
					IEnumerator r = Message (m, "Start") as IEnumerator;
					if (r != null)
						m.StartCoroutine (r);
				}
			}
			foreach (MonoBehaviour m in running)
				if (m.started && Live (m))
					Message (m, "Update");
			foreach (MonoBehaviour m in tracked.ToList ()) {
				if (m.destroyed) {
					tracked.Remove (m);
					continue;
				}
				foreach (MonoBehaviour.Invocation i in m.invokes.ToList ()) {
					if (i.at > Time.time + 1e-4f || !m.invokes.Contains (i))
						continue;
					if (i.rate < 0)
						m.invokes.Remove (i);
					else
						i.at += Math.Max (i.rate, dt);
					CallResult (m, i.method, null, false);
				}
				StepCoroutines (m);
			}
			foreach (MonoBehaviour m in running)
				if (m.started && Live (m))
					Message (m, "LateUpdate");
			Device.RunDue ();
			Input.EndFrame ();
			EndFrame ();
		}

		static void StepCoroutines (MonoBehaviour m)
		{
			foreach (Coroutine c in m.coroutines.ToList ()) {
				if (c.Ready ())
					c.Step ();
				if (c.done)
					m.coroutines.Remove (c);
			}
		}

		static void EndFrame ()
		{
			while (toDestroy.Count > 0) {
				Object o = toDestroy [0];
				toDestroy.RemoveAt (0);
				DestroyNow (o);
			}
			if (loadPending) {
				loadPending = false;
				foreach (GameObject r in roots.ToList ())
					if (!r.keepOnLoad)
						DestroyNow (r);
				LoadScene ();
			}
		}

		internal static void DestroyNow (Object o)
		{
			if (o.destroyed)
				return;
			version++;
			GameObject g = o as GameObject;
			if (o is Transform)
				g = ((Transform)o).gameObject;
			if (g != null) {
				foreach (Transform c in g.transform.children.ToList ())
					DestroyNow (c.gameObject);
				foreach (Component c in g.components.ToList ())
					DestroyComponent (c);
				g.destroyed = true;
				if (g.transform.parent != null)
					g.transform.parent.children.Remove (g.transform);
				roots.Remove (g);
				return;
			}
			if (o is Component) {
				DestroyComponent ((Component)o);
				((Component)o).gameObject.components.Remove ((Component)o);
				return;
			}
			o.destroyed = true;
		}

		static void DestroyComponent (Component c)
		{
			if (c.onCalled) {
				c.onCalled = false;
				Message (c, "OnDisable");
			}
			c.destroyed = true;
			if (c is MonoBehaviour) {
				((MonoBehaviour)c).StopAllCoroutines ();
				((MonoBehaviour)c).CancelInvoke ();
			}
		}

		// Asks for scene 0 to be built again at the end of this frame.
		internal static void RequestLoad () { loadPending = true; }

		// Builds the scene through the host's builder; all Awakes run before any Start.
		public static void LoadScene ()
		{
			loading = true;
			try {
				SceneBuilder ();
			} finally {
				loading = false;
			}
			foreach (GameObject r in roots.ToList ())
				Refresh (r);
		}

		// The app going to the background and back, and quitting.
		public static void Pause (bool paused)
		{
			foreach (MonoBehaviour m in Running ())
				Message (m, "OnApplicationPause", paused);
			foreach (MonoBehaviour m in Running ())
				Message (m, "OnApplicationFocus", !paused);
		}

		public static void Quit ()
		{
			foreach (MonoBehaviour m in Running ())
				Message (m, "OnApplicationQuit");
			PlayerPrefs.Save ();
		}

		// Clears the engine's state (a new player process, for tests).
		public static void Reset ()
		{
			foreach (GameObject r in roots.ToList ())
				r.destroyed = true;
			roots.Clear ();
			version++;
			tracked.Clear ();
			toDestroy.Clear ();
			Exceptions.Clear ();
			loadPending = false;
			Time.time = 0;
			Time.frameCount = 0;
			Input.EndFrame ();
			Device.Reset ();
			StandIns.Plugins.Reset ();
			PlayerPrefs.Load ();
		}
	}
}

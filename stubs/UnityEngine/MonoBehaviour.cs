// Stand-in for UnityEngine.MonoBehaviour: Invoke/InvokeRepeating/CancelInvoke, coroutines (by IEnumerator
// or by method name, void or IEnumerator, as Unity does), yield null / WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Invoke calls and coroutines are kept as lists on each MonoBehaviour, which registers itself
	/// with Engine.Track so the frame loop scans them. A coroutine runs to its first yield when
	/// started, then advances once Ready: when the game time reaches its WaitForSeconds target, or
	/// when a coroutine it waits on is done.
	/// </summary>
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal bool done;
		internal Coroutine waitFor;

		// Runs the routine to its next yield; false once it has ended.
		internal void Step ()
		{
			if (done)
				return;
			bool more;
			try {
				more = routine.MoveNext ();
			} catch (Exception e) {
				Engine.Exception (e, owner);
				more = false;
			}
			if (!more) {
				done = true;
				return;
			}
			object y = routine.Current;
			resumeAt = 0;
			waitFor = null;
			if (y is WaitForSeconds)
				resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine)
				waitFor = (Coroutine)y;
			else if (y is IEnumerator)
				waitFor = owner.StartCoroutine ((IEnumerator)y);
		}

		internal bool Ready ()
		{
			if (done)
				return false;
			if (waitFor != null && !waitFor.done)
				return false;
			return Time.time >= resumeAt;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal readonly List<Invocation> invokes = new List<Invocation> ();

		internal class Invocation
		{
			public string method;
			public float at, rate;
		}

		public static void print (object message) { Debug.Log (message); }

		public void Invoke (string method, float time)
		{
			invokes.Add (new Invocation { method = method, at = Time.time + time, rate = -1 });
			Engine.Track (this);
		}

		public void InvokeRepeating (string method, float time, float rate)
		{
			invokes.Add (new Invocation { method = method, at = Time.time + time, rate = rate });
			Engine.Track (this);
		}

		public void CancelInvoke () { invokes.Clear (); }
		public void CancelInvoke (string method) { invokes.RemoveAll (i => i.method == method); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Begin (routine); }
		public Coroutine StartCoroutine (string method) { return StartCoroutine (method, null); }

		public Coroutine StartCoroutine (string method, object value)
		{
			object r = Engine.CallResult (this, method, value, value != null);
			return Begin (r as IEnumerator ?? Empty ());
		}

		static IEnumerator Empty () { yield break; }

		Coroutine Begin (IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add (c);
			Engine.Track (this);
			c.Step ();
			return c;
		}

		public void StopCoroutine (Coroutine c) { if (c != null) { c.done = true; coroutines.Remove (c); } }
		public void StopAllCoroutines () { foreach (Coroutine c in coroutines.ToList ()) StopCoroutine (c); }
	}
}

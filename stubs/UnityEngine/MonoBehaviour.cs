// Stand-in for UnityEngine.MonoBehaviour: Invoke/InvokeRepeating/CancelInvoke, coroutines (by IEnumerator
// or by method name, void or IEnumerator, as Unity does), yield null / WaitForSeconds / WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForFixedUpdate : YieldInstruction { }

	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}

	public class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> test;
		public WaitUntil (Func<bool> test) { this.test = test; }
		public override bool keepWaiting { get { return !test (); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal float resumeAt;
		internal bool endOfFrame, done;
		internal Coroutine waitFor;
		internal IEnumerator waitOn;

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
			endOfFrame = false;
			waitFor = null;
			waitOn = null;
			if (y is WaitForSeconds)
				resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame)
				endOfFrame = true;
			else if (y is Coroutine)
				waitFor = (Coroutine)y;
			else if (y is CustomYieldInstruction)
				waitOn = (IEnumerator)y;
			else if (y is IEnumerator)
				waitFor = owner.StartCoroutine ((IEnumerator)y);
		}

		internal bool Ready (bool atEndOfFrame)
		{
			if (done || endOfFrame != atEndOfFrame)
				return false;
			if (waitFor != null && !waitFor.done)
				return false;
			if (waitOn != null && waitOn.MoveNext ())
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

		public bool useGUILayout;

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
		public bool IsInvoking () { return invokes.Count > 0; }
		public bool IsInvoking (string method) { return invokes.Any (i => i.method == method); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Begin (routine, null); }
		public Coroutine StartCoroutine (string method) { return StartCoroutine (method, null); }

		public Coroutine StartCoroutine (string method, object value)
		{
			object r = Engine.CallResult (this, method, value, value != null);
			return Begin (r as IEnumerator ?? Empty (), method);
		}

		static IEnumerator Empty () { yield break; }

		Coroutine Begin (IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = this, routine = routine, method = method };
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
		public void StopCoroutine (IEnumerator routine) { foreach (Coroutine c in coroutines.Where (c => c.routine == routine).ToList ()) StopCoroutine (c); }
		public void StopCoroutine (string method) { foreach (Coroutine c in coroutines.Where (c => c.method == method).ToList ()) StopCoroutine (c); }
		public void StopAllCoroutines () { foreach (Coroutine c in coroutines.ToList ()) StopCoroutine (c); }
	}
}

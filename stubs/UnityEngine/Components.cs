// Stand-in for Unity's engine components: Camera, 2D physics (the collider under the host's pointer),
// renderers, sprites, TextMesh, audio and the Animator (triggers, a state name, and the clip-end events
// that the host's scene names). Nothing is drawn or played: each keeps its state for the game and the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main {
			get { return Engine.FindAll (typeof(Camera)).Cast<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera")); }
		}

		public Ray ScreenPointToRay (Vector3 p) { return new Ray (p, Vector3.forward); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return p; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public static class Physics2D
	{
		// The enabled 2D collider of the active object under the pointer, else no hit.
		public static RaycastHit2D GetRayIntersection (Ray ray, float distance) { return GetRayIntersection (ray, distance, -1); }

		public static RaycastHit2D GetRayIntersection (Ray ray, float distance, int layerMask)
		{
			GameObject g = Input.pointerTarget;
			if (g == null || !g.activeInHierarchy || !g.InScene)
				return new RaycastHit2D ();
			Collider2D c = g.GetComponents<Collider2D> ().FirstOrDefault (x => x.enabled);
			return new RaycastHit2D { collider = c, point = g.transform.position };
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }
	public class Collider : Component { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds (transform.position, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Texture2D texture;
		public Sprite () { }
		public static Sprite Create (Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r }; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D (int w, int h) { width = w; height = h; } }
	public class Material : Object { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public AudioClip () { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public int playCount;

		public void Play () { isPlaying = true; playCount++; }
		public void Stop () { isPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float length;
		public bool IsName (string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state = "New State";
		public string lastTrigger;
		// The clips of the scene: trigger (or a pattern with *) -> (state it plays, message sent at its end, state after it).
		public readonly Dictionary<string, string[]> clips = new Dictionary<string, string[]> ();
		public static float clipLength = 0.5f;

		public void SetClip (string trigger, string state, string endMessage, bool backToIdle)
		{
			clips [trigger] = new[] { state, endMessage, backToIdle ? "New State" : null };
		}

		public void SetTrigger (string trigger)
		{
			lastTrigger = trigger;
			string[] clip;
			if (!clips.TryGetValue (trigger, out clip))
				clip = clips.Where (c => c.Key.Contains ("*") && Like (trigger, c.Key)).Select (c => c.Value).FirstOrDefault ();
			if (clip == null)
				return;
			if (clip [0] != null)
				state = clip [0];
			Device.Later (clipLength, () => {
				if (this == null)
					return;
				if (clip [2] != null && state == clip [0])
					state = clip [2];
				if (clip [1] != null && gameObject.activeInHierarchy)
					gameObject.SendMessage (clip [1], SendMessageOptions.DontRequireReceiver);
			});
		}

		// "*Out*" matches every trigger with Out in its name.
		static bool Like (string s, string pattern)
		{
			string[] parts = pattern.Split ('*');
			int at = 0;
			for (int i = 0; i < parts.Length; i++) {
				int k = s.IndexOf (parts [i], at, StringComparison.Ordinal);
				if (k < 0 || (i == 0 && k != 0 && parts [0].Length > 0))
					return false;
				at = k + parts [i].Length;
			}
			return parts [parts.Length - 1].Length == 0 || s.EndsWith (parts [parts.Length - 1], StringComparison.Ordinal);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo { state = state, length = clipLength }; }
		public AnimatorStateInfo GetNextAnimatorStateInfo (int layer) { return new AnimatorStateInfo { state = "" }; }
	}

	public class ScriptableObject : Object { }
}

namespace UnityEngine
{
	// Stand-in for WWW: makes no network call; its error stays null.
	public class WWW
	{
		public string url;
		public string error;
		public WWW (string url) { this.url = url; }
	}
}

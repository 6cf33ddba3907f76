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
		public bool orthographic = true;
		public Color backgroundColor;

		public static Camera main {
			get { return Engine.FindAll (typeof(Camera)).Cast<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera")); }
		}

		public Ray ScreenPointToRay (Vector3 p) { return new Ray (p, Vector3.forward); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint (Vector3 p) { return p; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody2D> () : null; } }
		public static implicit operator bool (RaycastHit2D h) { return h.collider != null; }
	}

	public static class Physics2D
	{
		// The enabled 2D collider of the active object under the pointer, else no hit.
		public static RaycastHit2D GetRayIntersection (Ray ray) { return GetRayIntersection (ray, Mathf.Infinity); }
		public static RaycastHit2D GetRayIntersection (Ray ray, float distance) { return GetRayIntersection (ray, distance, -1); }

		public static RaycastHit2D GetRayIntersection (Ray ray, float distance, int layerMask)
		{
			GameObject g = Input.pointerTarget;
			if (g == null || !g.activeInHierarchy || !g.InScene)
				return new RaycastHit2D ();
			Collider2D c = g.GetComponents<Collider2D> ().FirstOrDefault (x => x.enabled);
			return new RaycastHit2D { collider = c, point = g.transform.position };
		}

		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) { return GetRayIntersection (new Ray (origin, direction)); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Bounds bounds { get { return new Bounds (transform.position, Vector3.one); } }
	}

	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class PolygonCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class Collider : Component { public bool enabled = true; public bool isTrigger; }
	public class BoxCollider : Collider { }
	public class Rigidbody2D : Component { public Vector2 velocity; public bool isKinematic; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material = new Material ();
		public Material sharedMaterial;
		public Bounds bounds { get { return new Bounds (transform.position, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Texture2D texture;
		public Bounds bounds;
		public Sprite () { }
		public Sprite (string name) { this.name = name; }
		public static Sprite Create (Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r }; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D (int w, int h) { width = w; height = h; } }
	public class Material : Object { public Color color = Color.white; public Shader shader; }
	public class Shader : Object { }
	public class Font : Object { }
	public class Mesh : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1;
		public int fontSize;
	}

	public class AudioClip : Object
	{
		public float length = 1;
		public AudioClip () { }
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public int playCount;

		public void Play () { isPlaying = true; playCount++; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
		public void UnPause () { isPlaying = true; }
		public void PlayOneShot (AudioClip c) { playCount++; }
		public void PlayOneShot (AudioClip c, float v) { playCount++; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime, length;
		public bool IsName (string name) { return state == name; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state = "New State";
		public string lastTrigger;
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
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

		public void ResetTrigger (string trigger) { if (lastTrigger == trigger) lastTrigger = null; }
		public void Play (string s) { state = s; }
		public void Play (string s, int layer) { state = s; }
		public void Play (string s, int layer, float t) { state = s; }
		public void SetBool (string n, bool v) { parameters [n] = v; }
		public void SetInteger (string n, int v) { parameters [n] = v; }
		public void SetFloat (string n, float v) { parameters [n] = v; }
		public bool GetBool (string n) { object v; return parameters.TryGetValue (n, out v) && (bool)v; }
		public int GetInteger (string n) { object v; return parameters.TryGetValue (n, out v) ? (int)v : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo { state = state, length = clipLength }; }
		public AnimatorStateInfo GetNextAnimatorStateInfo (int layer) { return new AnimatorStateInfo { state = "" }; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject, new() { return new T (); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}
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

// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, log in with read or publish
// permissions, log out, Graph API requests and app requests, each answered on the next frame (an error
// while the phone's network is off). What Facebook knows is read from facebook.json in the data folder
// (nothing when absent); the log in is kept there until a log out, as the SDK keeps its access token on
// the phone, and the app requests the game sends are appended to it:
//   { "friends": [ { "id": "1001", "name": "Asha" } ],
//     "gifts": [ { "id": "2001", "from": { "id": "1001", "name": "Asha" }, "message": "A gift", "data": "gift" } ],
//     "login": [ "public_profile", "user_friends" ],
//     "sent": [ { "id": "...", "to": [ "1001" ], "message": "...", "data": "gift", "title": "...", "time": "..." } ] }
// Graph paths answered: me/friends (with user_friends granted), me/apprequests (the gifts), ID/picture
// (a blank texture), and DELETE of a gift's id (removed from the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.MiniJSON;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate ();
	public delegate void HideUnityDelegate (bool isUnityShown);
	public delegate void FacebookDelegate<T> (T result) where T : IResult;

	public enum HttpMethod { GET, DELETE }

	public static class FB
	{
		static bool initCalled;
		// The permissions granted by the log in; null while logged out.
		static List<object> granted;

		public static bool IsLoggedIn { get { return granted != null; } }

		public static void Init (InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initCalled = true;
			PluginCalls.Later (() => {
				if (onInitComplete != null)
					onInitComplete ();
			});
		}

		public static void LogInWithReadPermissions (IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn (permissions, callback);
		}

		public static void LogInWithPublishPermissions (IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn (permissions, callback);
		}

		static void LogIn (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Loaded ();
			List<object> asked = permissions == null ? new List<object> () : permissions.Cast<object> ().ToList ();
			PluginCalls.Later (() => {
				FBResult r = Network ();
				if (r == null) {
					granted = (granted ?? new List<object> ()).Union (asked).ToList ();
					Dictionary<string, object> book = Book ();
					book ["login"] = granted;
					Keep (book);
					r = FBResult.Ok (new Dictionary<string, object> { { "permissions", granted } });
				}
				if (callback != null)
					callback (r);
			});
		}

		public static void LogOut ()
		{
			Loaded ();
			granted = null;
			Dictionary<string, object> book = Book ();
			book.Remove ("login");
			Keep (book);
		}

		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Loaded ();
			PluginCalls.Later (() => {
				FBResult r = Network () ?? Graph (query, method);
				if (callback != null)
					callback (r);
			});
		}

		public static void AppRequest (string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Loaded ();
			List<object> toList = to == null ? new List<object> () : to.Cast<object> ().ToList ();
			PluginCalls.Later (() => {
				FBResult r = Network ();
				if (r == null) {
					string id = DateTime.UtcNow.Ticks.ToString ();
					Dictionary<string, object> book = Book ();
					List (book, "sent").Add (new Dictionary<string, object> {
						{ "id", id }, { "to", toList }, { "message", message }, { "data", data }, { "title", title }, { "time", DateTime.UtcNow.ToString ("o") }
					});
					Keep (book);
					r = FBResult.Ok (new Dictionary<string, object> { { "request", id }, { "to", toList } });
				}
				if (callback != null)
					callback (r);
			});
		}

		// A new player process: not initialised; logged in as the last run left it.
		public static void Reset ()
		{
			initCalled = false;
			object login;
			granted = Book ().TryGetValue ("login", out login) ? login as List<object> : null;
		}

		static void Loaded ()
		{
			if (!initCalled)
				throw new NullReferenceException ("Facebook object is not yet loaded.  Did you call FB.Init()?");
		}

		// The error a request gets without the network; null when it can go.
		static FBResult Network ()
		{
			return Device.NetworkOn ? null : FBResult.Failed ("A network error occurred (the phone is offline).");
		}

		static FBResult Graph (string query, HttpMethod method)
		{
			if (granted == null)
				return FBResult.Failed ("An active access token must be used to query information about the current user.");
			string path = query.Split ('?') [0].Trim ('/');
			Dictionary<string, object> book = Book ();
			if (method == HttpMethod.DELETE) {
				List<object> gifts = List (book, "gifts");
				object gift = gifts.FirstOrDefault (g => g is Dictionary<string, object> && path == Convert.ToString (((Dictionary<string, object>)g) ["id"]));
				if (gift == null)
					return FBResult.Failed ("(#100) Unknown request: " + path);
				gifts.Remove (gift);
				Keep (book);
				return FBResult.Ok (new Dictionary<string, object> { { "success", true } });
			}
			if (path == "me/friends")
				return FBResult.Ok (new Dictionary<string, object> { { "data", granted.Contains ("user_friends") ? List (book, "friends") : new List<object> () } });
			if (path == "me/apprequests")
				return FBResult.Ok (new Dictionary<string, object> { { "data", List (book, "gifts") } });
			if (path.EndsWith ("/picture")) {
				Match w = Regex.Match (query, "width=(\\d+)"), h = Regex.Match (query, "height=(\\d+)");
				FBResult r = FBResult.Ok (new Dictionary<string, object> ());
				r.Texture = new Texture2D (w.Success ? int.Parse (w.Groups [1].Value) : 50, h.Success ? int.Parse (h.Groups [1].Value) : 50);
				return r;
			}
			return FBResult.Failed ("(#2500) Unknown path components: /" + path);
		}

		static string BookPath { get { return Path.Combine (Application.persistentDataPath, "facebook.json"); } }

		static Dictionary<string, object> Book ()
		{
			return (File.Exists (BookPath) ? Json.Deserialize (File.ReadAllText (BookPath)) as Dictionary<string, object> : null) ?? new Dictionary<string, object> ();
		}

		static void Keep (Dictionary<string, object> book)
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (BookPath, Json.Serialize (book));
		}

		static List<object> List (Dictionary<string, object> book, string key)
		{
			object v;
			if (!book.TryGetValue (key, out v) || !(v is List<object>))
				book [key] = v = new List<object> ();
			return (List<object>)v;
		}
	}
}

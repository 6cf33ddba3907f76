// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, log in with read or publish
// permissions, log out, Graph API requests and app requests, each answered on the next frame (an error
// while the phone's network is off). What Facebook knows is read from facebook.json in the data folder
// (nothing when absent), and the app requests the game sends are appended to it:
//   { "me": { "id": "1000", "name": "Player" },
//     "friends": [ { "id": "1001", "name": "Asha" } ],
//     "gifts": [ { "id": "2001", "from": { "id": "1001", "name": "Asha" }, "message": "A gift", "data": "gift" } ],
//     "sent": [ { "id": "...", "to": [ "1001" ], "message": "...", "data": "gift", "title": "...", "time": "..." } ] }
// Graph paths answered: me, me/friends and me/invitable_friends (the friends; with user_friends granted),
// me/apprequests (the gifts), ID/picture (a blank texture), and DELETE of a gift's id (removed from the file).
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

	public enum HttpMethod { GET, POST, DELETE }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
		public DateTime? LastRefresh { get; private set; }

		public AccessToken (string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
		{
			TokenString = tokenString;
			UserId = userId;
			ExpirationTime = expirationTime;
			Permissions = permissions;
			LastRefresh = lastRefresh;
		}
	}

	public static class FB
	{
		static bool initCalled;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init (InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initCalled = true;
			PluginCalls.Later (() => {
				IsInitialized = true;
				if (onInitComplete != null)
					onInitComplete ();
			});
		}

		public static void ActivateApp ()
		{
			Loaded ();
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
			List<string> asked = permissions == null ? new List<string> () : permissions.ToList ();
			PluginCalls.Later (() => {
				FBResult r = Network ();
				if (r == null) {
					AccessToken old = AccessToken.CurrentAccessToken;
					List<string> granted = (old != null ? old.Permissions : new string[0]).Union (asked).ToList ();
					string id = Me (Book ()) ["id"].ToString ();
					AccessToken.CurrentAccessToken = new AccessToken ("stand-in-token-" + id, id, DateTime.UtcNow.AddDays (60), granted, DateTime.UtcNow);
					r = FBResult.Ok (new Dictionary<string, object> { { "user_id", id }, { "access_token", AccessToken.CurrentAccessToken.TokenString }, { "permissions", string.Join (",", granted) } });
					r.AccessToken = AccessToken.CurrentAccessToken;
				}
				if (callback != null)
					callback (r);
			});
		}

		public static void LogOut ()
		{
			Loaded ();
			AccessToken.CurrentAccessToken = null;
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
				if (r == null && toList.Count == 0) {
					// Nobody to pick from the friend selector here: the player closes it.
					r = FBResult.Ok (new Dictionary<string, object> { { "cancelled", true } });
					r.Cancelled = true;
				} else if (r == null) {
					string id = DateTime.UtcNow.Ticks.ToString ();
					Dictionary<string, object> book = Book ();
					List (book, "sent").Add (new Dictionary<string, object> {
						{ "id", id }, { "to", toList }, { "message", message }, { "data", data }, { "title", title }, { "time", DateTime.UtcNow.ToString ("o") }
					});
					Keep (book);
					r = FBResult.Ok (new Dictionary<string, object> { { "request", id }, { "to", toList } });
					r.RequestID = id;
					r.To = toList.Select (x => x.ToString ()).ToList ();
				}
				if (callback != null)
					callback (r);
			});
		}

		// A new player process: not initialised, nobody logged in.
		public static void Reset ()
		{
			initCalled = false;
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
		}

		static void Loaded ()
		{
			if (!initCalled)
				throw new NullReferenceException ("Facebook object is not yet loaded.  Did you call FB.Init()?");
		}

		// The error a request gets without the network or a log in; null when it can go.
		static FBResult Network ()
		{
			return Device.NetworkOn ? null : FBResult.Failed ("A network error occurred (the phone is offline).");
		}

		static FBResult Graph (string query, HttpMethod method)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			if (token == null)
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
			if (path == "me")
				return FBResult.Ok (Me (book));
			if (path == "me/friends" || path == "me/invitable_friends")
				return FBResult.Ok (new Dictionary<string, object> { { "data", token.Permissions.Contains ("user_friends") ? List (book, "friends") : new List<object> () } });
			if (path == "me/apprequests")
				return FBResult.Ok (new Dictionary<string, object> { { "data", List (book, "gifts") } });
			if (path.EndsWith ("/picture")) {
				Match w = Regex.Match (query, "width=(\\d+)"), h = Regex.Match (query, "height=(\\d+)");
				FBResult r = FBResult.Ok (new Dictionary<string, object> ());
				r.RawResult = string.Empty;
				r.Texture = new Texture2D (w.Success ? int.Parse (w.Groups [1].Value) : 50, h.Success ? int.Parse (h.Groups [1].Value) : 50);
				r.Texture.name = path;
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

		static Dictionary<string, object> Me (Dictionary<string, object> book)
		{
			object v;
			var me = new Dictionary<string, object> ((book.TryGetValue ("me", out v) ? v as Dictionary<string, object> : null) ?? new Dictionary<string, object> ());
			if (!me.ContainsKey ("id"))
				me ["id"] = "1000";
			if (!me.ContainsKey ("name"))
				me ["name"] = "Player";
			me ["first_name"] = me ["name"].ToString ().Split (' ') [0];
			return me;
		}
	}
}

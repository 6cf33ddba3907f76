// Stand-in for Prime31's EtceteraAndroid plugin: the progress dialog, toasts and local notifications
// print what the phone would show; scheduled notifications are kept in scheduledNotifications until a
// cancel call removes them, and in notifications.txt of the data folder, as the phone keeps them
// between runs of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public class Notification
		{
			public int requestCode;
			public long secondsFromNow;
			public string subtitle;
		}

		public static readonly List<Notification> scheduledNotifications = new List<Notification> ();

		// The progress dialog's title while one is showing, else null.
		public static string progressDialog;

		public static void showProgressDialog (string title, string message)
		{
			progressDialog = title;
			Console.WriteLine ("progress dialog: " + title + (string.IsNullOrEmpty (message) ? "" : ": " + message));
		}

		public static void hideProgressDialog ()
		{
			if (progressDialog == null)
				return;
			progressDialog = null;
			Console.WriteLine ("progress dialog hidden");
		}

		public static void showToast (string text, bool useShortDuration)
		{
			Console.WriteLine ("toast: " + text);
		}

		// A notification with the same request code replaces the earlier one, as Android's alarms do.
		public static int scheduleNotification (long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode = -1)
		{
			scheduledNotifications.RemoveAll (n => n.requestCode == requestCode && requestCode != -1);
			scheduledNotifications.Add (new Notification { requestCode = requestCode, secondsFromNow = secondsFromNow, subtitle = subtitle });
			Keep ();
			Console.WriteLine ("notification #" + requestCode + " in " + TimeSpan.FromSeconds (secondsFromNow) + ": " + title + ": " + subtitle);
			return requestCode;
		}

		public static void cancelNotification (int requestCode)
		{
			if (scheduledNotifications.RemoveAll (n => n.requestCode == requestCode) > 0)
				Console.WriteLine ("notification #" + requestCode + " cancelled");
			Keep ();
		}

		public static void cancelAllNotifications ()
		{
			if (scheduledNotifications.Count > 0)
				Console.WriteLine ("notifications cancelled: " + scheduledNotifications.Count);
			scheduledNotifications.Clear ();
			Keep ();
		}

		static string FilePath { get { return Path.Combine (UnityEngine.Application.persistentDataPath, "notifications.txt"); } }

		static void Keep ()
		{
			File.WriteAllLines (FilePath, scheduledNotifications.Select (n => n.requestCode + "\t" + n.secondsFromNow + "\t" + Uri.EscapeDataString (n.subtitle)));
		}

		// A new run of the app: the phone keeps the notifications it has scheduled.
		public static void Reset ()
		{
			progressDialog = null;
			scheduledNotifications.Clear ();
			if (File.Exists (FilePath))
				foreach (string[] f in File.ReadAllLines (FilePath).Select (l => l.Split ('\t')))
					scheduledNotifications.Add (new Notification { requestCode = int.Parse (f [0]), secondsFromNow = long.Parse (f [1]), subtitle = Uri.UnescapeDataString (f [2]) });
		}
	}
}

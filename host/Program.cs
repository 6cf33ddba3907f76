// The start: reads the options, starts the game in the data folder and runs the player's commands,
// one a line, from standard input or --script FILE.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Host
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			// Invariant culture keeps number parsing and printing independent of the machine's
			// locale, so "1.5" reads as one and a half anywhere.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			string data = "save", script = null;
			int seed = 1;
			bool verbose = false;
			// An unknown option, or one missing its value, prints usage and exits with 2 before
			// the game starts.
			for (int i = 0; i < args.Length; i++) {
				if (args [i] == "--data" && i + 1 < args.Length)
					data = args [++i];
				else if (args [i] == "--seed" && i + 1 < args.Length)
					seed = int.Parse (args [++i]);
				else if (args [i] == "--script" && i + 1 < args.Length)
					script = args [++i];
				else if (args [i] == "--verbose")
					verbose = true;
				else {
					Console.Error.WriteLine ("usage: Host [--data DIR] [--seed N] [--script FILE] [--verbose]");
					return 2;
				}
			}
			Player.Start (data, seed, verbose);
			Console.WriteLine ("started: data " + Path.GetFullPath (data) + ", seed " + seed);
			TextReader input = script != null ? new StreamReader (script) : Console.In;
			string line;
			while ((line = input.ReadLine ()) != null) {
				line = line.Trim ();
				// Do needs at least one word, so blank lines are skipped here; a line starting
				// with # is a comment in a script.
				if (line.Length == 0 || line.StartsWith ("#"))
					continue;
				Console.WriteLine (Player.Do (line));
				if (Player.Quit)
					return 0;
			}
			// When input ends without quit, quit runs anyway so the game gets the same shutdown.
			Console.WriteLine (Player.Do ("quit"));
			return 0;
		}
	}
}

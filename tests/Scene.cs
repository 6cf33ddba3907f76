using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game.Tests
{
	// Starts the game through the host's own scene, in a data folder of its own.
	public static class TestScene
	{
		public static string Start ()
		{
			string dir = Path.Combine (Path.GetTempPath (), "farm-test-" + Guid.NewGuid ().ToString ("N"));
			Player.Start (dir, 1);
			return dir;
		}
	}
}

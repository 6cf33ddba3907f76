// Stand-in for the Google Play Games plugin's client types that its PlayGamesClientFactory (in src/)
// names: the configuration, the client interface, the editor, native and Android clients, the logger.
// The stand-in platform (PlayGamesPlatform) does the work itself; these clients hold nothing.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames ()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build ()
			{
				return new PlayGamesClientConfiguration ();
			}
		}
	}

	public enum CommonStatusCodes
	{
		Success = 0,
		SignInRequired = 4
	}

	public enum DataSource
	{
		ReadCacheOrNetwork
	}

	public interface IPlayGamesClient
	{
	}

	public class DummyClient : IPlayGamesClient
	{
	}
}

namespace GooglePlayGames.Android
{
	public class AndroidClient
	{
	}
}

namespace GooglePlayGames.Native
{
	using GooglePlayGames.Android;
	using GooglePlayGames.BasicApi;

	public class NativeClient : IPlayGamesClient
	{
		public NativeClient (PlayGamesClientConfiguration configuration, AndroidClient client)
		{
		}
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static void d (string message)
		{
			if (PlayGamesPlatform.DebugLogEnabled)
				Debug.Log (" *** [Play Games Plugin DLL] DEBUG: " + message);
		}
	}
}

// Stand-in for the Google Play Games plugin's client types that its PlayGamesClientFactory (in src/)
// names: the configuration, the client interface, the editor, native and Android clients, the logger.
// The stand-in platform (PlayGamesPlatform) does the work itself; these clients hold only their setup.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public bool EnableSavedGames;

		public class Builder
		{
			bool savedGames;

			public Builder EnableSavedGames ()
			{
				savedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build ()
			{
				return new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
			}
		}
	}

	public enum CommonStatusCodes
	{
		Success = 0,
		SignInRequired = 4,
		NetworkError = 7,
		InternalError = 8,
		Timeout = 15,
		Canceled = 16
	}

	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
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
		public readonly PlayGamesClientConfiguration configuration;
		public readonly AndroidClient client;

		public NativeClient (PlayGamesClientConfiguration configuration, AndroidClient client)
		{
			this.configuration = configuration;
			this.client = client;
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

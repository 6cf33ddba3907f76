// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame): a save named NAME is
// cloud/saves/NAME.bin (the data) and cloud/saves/NAME.json (description, played time, last change)
// under the data folder. Open, read and commit answer at once, so a save made on pause or quit lands;
// with one copy there is never a conflict, whatever strategy is asked for.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using StandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		TimeoutError = -1,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseUnmerged
	}

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	public class SavedGameMetadataUpdate
	{
		public string UpdatedDescription;
		public TimeSpan? UpdatedPlayedTime;

		public class Builder
		{
			readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate ();

			public Builder WithUpdatedDescription (string description)
			{
				update.UpdatedDescription = description;
				return this;
			}

			public Builder WithUpdatedPlayedTime (TimeSpan playedTime)
			{
				update.UpdatedPlayedTime = playedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build ()
			{
				return new SavedGameMetadataUpdate { UpdatedDescription = update.UpdatedDescription, UpdatedPlayedTime = update.UpdatedPlayedTime };
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData (ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate (ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void Delete (ISavedGameMetadata metadata);
	}

	public class CloudSavedGame : ISavedGameMetadata
	{
		[JsonIgnore] public bool IsOpen { get; internal set; }
		[JsonIgnore] public string Filename { get; set; }
		public string Description { get; set; }
		public double TotalTimePlayedSeconds { get; set; }
		public DateTime LastModifiedTimestamp { get; set; }

		internal static string PathOf (string filename, string ext)
		{
			return Path.Combine (Path.Combine (Application.persistentDataPath, "cloud", "saves"), filename + ext);
		}
	}

	internal class CloudSavedGameClient : ISavedGameClient
	{
		readonly ILocalUser user;

		public CloudSavedGameClient (ILocalUser user) { this.user = user; }

		SavedGameRequestStatus Check ()
		{
			if (!user.authenticated)
				return SavedGameRequestStatus.AuthenticationError;
			// Offline, every saved-game call in this stub fails with TimeoutError, even an open
			// asked with ReadCacheOrNetwork. In the plugin, that open can be answered from the
			// data cached on the device.
			return Device.NetworkOn ? SavedGameRequestStatus.Success : SavedGameRequestStatus.TimeoutError;
		}

		public void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameRequestStatus status = Check ();
			if (filename == null || !Regex.IsMatch (filename, "^[a-zA-Z0-9.~_-]{1,100}$"))
				status = SavedGameRequestStatus.BadInputError;
			CloudSavedGame game = null;
			if (status == SavedGameRequestStatus.Success) {
				string meta = CloudSavedGame.PathOf (filename, ".json");
				game = File.Exists (meta) ? JsonSerializer.Deserialize<CloudSavedGame> (File.ReadAllText (meta)) : new CloudSavedGame { Description = string.Empty };
				game.Filename = filename;
				game.IsOpen = true;
			}
			PluginCalls.Run (() => callback (status, game));
		}

		public void ReadBinaryData (ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			SavedGameRequestStatus status = Opened (metadata);
			byte[] data = null;
			if (status == SavedGameRequestStatus.Success) {
				string path = CloudSavedGame.PathOf (metadata.Filename, ".bin");
				data = File.Exists (path) ? File.ReadAllBytes (path) : new byte[0];
			}
			PluginCalls.Run (() => completedCallback (status, data));
		}

		public void CommitUpdate (ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameRequestStatus status = Opened (metadata);
			if (updatedBinaryData == null || updateForMetadata == null)
				status = SavedGameRequestStatus.BadInputError;
			CloudSavedGame saved = null;
			if (status == SavedGameRequestStatus.Success) {
				CloudSavedGame game = (CloudSavedGame)metadata;
				saved = new CloudSavedGame {
					Filename = game.Filename,
					Description = updateForMetadata.UpdatedDescription ?? game.Description,
					TotalTimePlayedSeconds = updateForMetadata.UpdatedPlayedTime.HasValue ? updateForMetadata.UpdatedPlayedTime.Value.TotalSeconds : game.TotalTimePlayedSeconds,
					LastModifiedTimestamp = DateTime.Now
				};
				Directory.CreateDirectory (Path.GetDirectoryName (CloudSavedGame.PathOf (game.Filename, ".bin")));
				File.WriteAllBytes (CloudSavedGame.PathOf (game.Filename, ".bin"), updatedBinaryData);
				File.WriteAllText (CloudSavedGame.PathOf (game.Filename, ".json"), JsonSerializer.Serialize (saved, new JsonSerializerOptions { WriteIndented = true }));
				game.IsOpen = false;
			}
			PluginCalls.Run (() => callback (status, saved));
		}

		public void Delete (ISavedGameMetadata metadata)
		{
			if (Opened (metadata) != SavedGameRequestStatus.Success)
				return;
			File.Delete (CloudSavedGame.PathOf (metadata.Filename, ".bin"));
			File.Delete (CloudSavedGame.PathOf (metadata.Filename, ".json"));
			((CloudSavedGame)metadata).IsOpen = false;
		}

		// The metadata must come from an open that has not been committed yet.
		SavedGameRequestStatus Opened (ISavedGameMetadata metadata)
		{
			CloudSavedGame game = metadata as CloudSavedGame;
			if (game == null || !game.IsOpen)
				return SavedGameRequestStatus.BadInputError;
			return Check ();
		}
	}
}

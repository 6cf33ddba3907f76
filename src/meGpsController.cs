/*
 * Connects the game to Google Play Games services: it signs the user in, posts scores and
 * achievements, opens the leaderboard and achievement screens, and keeps one cloud saved-game file
 * in step with the local player data held in meGameController. Saving and loading share one open
 * call (OpenSavedGame), and the writemydata and readmydata flags, set just before it, decide
 * whether the opened file is written with binary-serialized PlayerData or read back. After a read,
 * the cloud copy is compared with local data: it may replace local data and reload scene 0, offer
 * a choice through UIControl, or leave local data as is. isSyncCompleted blocks cloud saves until
 * that first comparison has run, and signing out clears it.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class meGpsController
{
	public string statusText = "Ready";
	public string textStatus = "Status Info.....";
	public string achievement_AllFeatherVillage = "CgkI6NyLp9gIEAIQAw";
	/// <summary>
	/// The object serialized on a write; SaveDataToCloud points it at meGameController.playerData
	/// just before opening the file.
	/// </summary>
	private PlayerData playerData;
	/// <summary>
	/// The last deserialized cloud copy, used by loadCloudDataToLocal and calculateOflineTime.
	/// </summary>
	private PlayerData cloudData;

	public bool isWaitingForAuthentication = false;
	private string myCloudData = "userDataOnCloud";

	byte[] myData;
	/// <summary>
	/// Raw bytes from the last successful read, kept so SyncCloudDataToLocal can apply them later
	/// without reading again.
	/// </summary>
	byte[] byteArrFromCloud;
	/// <summary>
	/// Set by ShowAchievements or ShowLeaderBoard when sign-in is needed, so the authentication
	/// callback opens the requested screen afterwards.
	/// </summary>
	private bool callAchievementMethod=false;
	public bool callLeaderBoardMethod = false;

	public bool islocalLogin;
	private string functionToBeCalled;
	/// <summary>
	/// Stays false until a cloud read has been compared or applied; while false, SaveDataToCloud
	/// does nothing.
	/// </summary>
	public bool isSyncCompleted = false;
	/// <summary>
	/// Set in opposite pairs by SaveDataToCloud and LoadCloudData; SavedGameOpened checks them to
	/// choose between writing and reading.
	/// </summary>
	private bool readmydata = false;
	private bool writemydata = false;


	public string cloudDataText;
	/// <summary>
	/// Enables saved games in the client configuration before activation, so later Social calls and
	/// PlayGamesPlatform.Instance.SavedGame go through Play Games.
	/// </summary>
	public void Start()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(config);

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		playerData = new PlayerData();
	}

	void Update()
	{
	}

	/// <summary>
	/// Also copies the result into islocalLogin.
	/// </summary>
	public bool CheckUserLoggedIn()
	{
		if (Social.localUser.authenticated == true)
		{
			islocalLogin = true;
			return true;
		}
		else
		{
			islocalLogin = false;
			return false;
		}

	}

	/// <summary>
	/// A call made while an earlier sign-in is pending returns at once, and a user who is already
	/// signed in gets no callback work at all.
	/// </summary>
	public void AuthenticateUserForGPS()
	{
		Debug.Log("GPS  ::  AuthenticateUserForGPS + : isWaitingForAuthentication ::  " + isWaitingForAuthentication);

		if (isWaitingForAuthentication)
			return;
		if (!Social.localUser.authenticated)
		{
			isWaitingForAuthentication = true;
			statusText = "Authenticating...";
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();


			if (!meGameController.playerData.isLogedInGPS)
			{
				Prime31.EtceteraAndroid.showProgressDialog("Login", "Google Play Login in progress");
			}
			// On success, a pending screen request takes priority; only when no screen is pending
			// does it refresh the settings menu and start the cloud load. So signing in through
			// the achievement or leaderboard buttons skips the first sync.
			Social.localUser.Authenticate((bool success) =>
			 {

				 isWaitingForAuthentication = false;
				 statusText = success ? "Succesfully Authenticated" : "Authentication Failed";
				 Debug.Log("GPS  ::  authontication call back :: " + statusText);
				 if (success)
				 {
					 Prime31.EtceteraAndroid.hideProgressDialog();

					 meGameController.playerData.isLogedInGPS = true;
					 islocalLogin = true;
					 Debug.Log("GPS  ::  authontication userID :: " + meGameController.playerData.userID);

					 if (callAchievementMethod == true)
					 {
						 callAchievementMethod = false;
						 Social.ShowAchievementsUI();
					 }
					 else if (callLeaderBoardMethod == true)
					 {
						 callLeaderBoardMethod = false;
						 Social.ShowLeaderboardUI();
					 }
					 else
					 {
						 if (settingsMenuController.instance != null)
						 {
							 settingsMenuController.instance.setGooglePlayStatus();
						 }
						 LoadCloudData();
					 }

					// Runs on every successful sign-in, but getUserEmail itself does the lookup at
					// most once per device.
					getUserEmail();
				 }
				 else
				 {
					 Prime31.EtceteraAndroid.hideProgressDialog();
					 Prime31.EtceteraAndroid.showToast("Problem with authontication please try again", true);
				 }
			 });
			Prime31.EtceteraAndroid.hideProgressDialog();

			isWaitingForAuthentication = false;

		}
	}

	/// <summary>
	/// Scores are sent only when signed in; otherwise the call does nothing and no sign-in is
	/// started.
	/// </summary>
	public void PostToLeaderBoard(int score, string leaderBoardID)
	{
		if (Social.localUser.authenticated)
		{

			Social.ReportScore(score, leaderBoardID, (bool success) => {
				if (success)
				{
					Debug.Log("score posted");
				}
				else
				{
					Debug.Log("score posted not");
				}
			});
		}
	}

	public void UnlockAchievement(string achievementID, double progress)
	{
		statusText = "UnlockAchievement " + achievementID;
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress(achievementID, 100.0, (bool success) => {
				if (success)
				{
					statusText = "Achievement completed + " + achievementID;
					Debug.Log(statusText);
				}
				else
				{
					statusText = "Achievement fail to set ";
					Debug.Log(statusText);
				}
			});
		}
	}

	/// <summary>
	/// When signed out, it flags the request and signs in; the authentication callback then opens
	/// the leaderboard.
	/// </summary>
	public void ShowLeaderBoard()
	{
		Debug.Log("show leadbod");
		if (Social.localUser.authenticated == false)
		{
			callLeaderBoardMethod = true;
			AuthenticateUserForGPS();
		}
		else
		{
			Social.ShowLeaderboardUI();

		}
	}
	public void ShowAchievements()
	{

		Debug.Log("show achieve");
		if (Social.localUser.authenticated == false)
		{
			callAchievementMethod = true;
			AuthenticateUserForGPS();
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}


	/// <summary>
	/// Until a cloud read has been compared with local data, saving is refused so the local copy
	/// does not overwrite cloud data it has not yet been checked against.
	/// </summary>
	public void SaveDataToCloud()
	{

		if (isSyncCompleted == false)
			return;

		writemydata = true;
		readmydata = false;

		playerData = meGameController.playerData;
		Debug.Log("GPS :: this is save data to cloud :: " + meGameController.playerData.fileID + " game cost :: " + meGameController.playerData.totalCoins + "write : " + writemydata + " read " + readmydata);
		OpenSavedGame();
	}

	public void OnStateSaved(bool success, int slot)
	{

		Debug.Log("GPS :: onstatesaved");
		if (success)
		{
			Debug.Log("GPS :: saving to cloud++++++++++++++********************");
			textStatus = "Saving success";
		}
		else
		{
			Debug.Log("GPS :: saving to cloud FAILED    ++++++++++++++********************");
			textStatus = "Saving failed";
		}
	}

	#region loadmydata

	public void LoadCloudData()
	{
		Debug.Log("GPS :: On save game LoadCloudData : ");
		writemydata = false;
		readmydata = true;
		OpenSavedGame();
	}

	private void OpenSavedGame()
	{
		Debug.Log("GPS :: On save game OpenSavedGame : ");
		// The same file name is opened by DeleteGameData, so both work on one cloud slot.
		string filename = "RupeeRace";//data file name in google cloud storage
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		// Opening is asynchronous; the result arrives in SavedGameOpened, which reads the mode
		// flags set by the caller.
		savedGameClient.OpenWithAutomaticConflictResolution(
			filename,
			DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseUnmerged,
		   SavedGameOpened);
		Debug.Log("GPS :: On save game OpenSavedGame : end ");
	}



	/// <summary>
	/// On a failed open, neither branch runs and the mode flags stay as they were until the next
	/// save or load sets them.
	/// </summary>
	void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("GPS :: On save game opened : " + status);
		if (status == SavedGameRequestStatus.Success)
		{
			if (writemydata == true)
			{
				Debug.Log("GPS :: going to call write my data");

				myData = GetByteArray(playerData);
				TimeSpan playtime = new TimeSpan(1, 2, 0, 30, 0);
				SaveGame(game, myData, playtime);
			}
			else if (readmydata == true)
			{
				Debug.Log("GPS :: going to call load data");

				LoadGameData(game);
			}


		}
		Debug.Log("GPS :: opening saved game");
	}
	#endregion loadmydata

	#region save mydata 
	/// <summary>
	/// Commits the bytes together with updated metadata; SavedGameWritten receives the result.
	/// </summary>
	void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
	{
		Debug.Log("GPS :: save my game");
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		builder = builder
				.WithUpdatedPlayedTime(totalPlaytime)
				.WithUpdatedDescription("Saved game at " + DateTime.Now);


		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
		// Stores an ASCII rendering of the serialized bytes in cloudDataText for display.
		cloudDataText = " saving " + Encoding.ASCII.GetString(savedData);
	}

	/// <summary>
	/// Applies the bytes kept from the last read; if none have been read, nothing changes.
	/// </summary>
	public void SyncCloudDataToLocal()
	{
		Debug.Log("syncclouddatatolocal");
		if (byteArrFromCloud != null && byteArrFromCloud.Length > 0)
		{

			cloudData = ByteToObject(byteArrFromCloud);
			loadCloudDataToLocal();
		}
	}
	public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{

		Debug.Log("GPS :: call back to SavedGameWritten");
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log("GPS ::saving to cloud++++++++++++++********************");
			textStatus = "Saving success";
		}
		else
		{
			Debug.Log("GPS :: saving to cloud FAILED    ++++++++++++++********************");
			textStatus = "Saving failed";
		}
	}
	#endregion save mydata

	#region load mydata

	void LoadGameData(ISavedGameMetadata game)
	{
		Debug.Log("GPS :: load my data");
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ReadBinaryData(game, SavedGameDataRead);
	}

	/// <summary>
	/// On success, the bytes are stored first, so SyncCloudDataToLocal can still use them after the
	/// comparison.
	/// </summary>
	public void SavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		Debug.Log("GPS :: SavedGameDataRead");

		if (status == SavedGameRequestStatus.Success)
		{
			byteArrFromCloud = data;
			CompareLocalandCloudData(data);
			cloudDataText = " loading  " + Encoding.ASCII.GetString(data);
		}
		else
		{
			Debug.Log("LOAD to cloud FAILED++++++++++++++********************");
			textStatus = "Failed in loading";
		}
	}

	/// <summary>
	/// BinaryFormatter needs PlayerData and every object it refers to to be serializable.
	/// </summary>
	public byte[] GetByteArray(PlayerData data)
	{

		Debug.Log("GPS :: GetByteArray " + data.allProfit);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		binaryFormatter.Serialize(stream, data);
		return stream.ToArray();
	}


	/// <summary>
	/// Deserializing also sets isSyncCompleted, so any successful decode opens the way for cloud
	/// saves.
	/// </summary>
	public PlayerData ByteToObject(byte[] byteArr)
	{
		Debug.Log("GPS :: ByteToObject");
		isSyncCompleted = true;
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		MemoryStream memStream = new MemoryStream();

		memStream.Write(byteArr, 0, byteArr.Length);
		// The stream is rewound to the start because writing left the position at the end, where
		// Deserialize would find no data.
		memStream.Seek(0, SeekOrigin.Begin);
		return (PlayerData)binaryFormatter.Deserialize(memStream);
	}

	public void CompareLocalandCloudData(byte[] byteArr)
	{
		Debug.Log("GPS :: CompareLocalandCloudData conflict resolver ");

		if (byteArr != null && byteArr.Length > 0)
		{
			cloudData = ByteToObject(byteArr);

			string localUserID = meGameController.playerData.userID;
			// The stored ID is replaced by the signed-in account's ID, but the old value stays in
			// localUserID for the check below.
			meGameController.playerData.userID = getUserID();
			// A stored ID other than "User01" that differs from the current account means the
			// local data came from another account, so the cloud copy replaces it.
			if (!localUserID.Equals("User01") && !localUserID.Equals(getUserID()))
			{
				meGameController.playerData.userID = getUserID();
				loadCloudDataToLocal();
			}

			else
			{
				// A higher cloud fileID counts as newer: with cloud 12 and local 10, the offline
				// time and both XP levels are shown and the player chooses. A cloud value of 10 or
				// lower keeps local data.
				if (cloudData.fileID > meGameController.playerData.fileID)
				{
					Debug.Log("GPS :: Cloud Data is greator ");

					calculateOflineTime();
					UIControl.Instance.xpProgressCloudText.text = cloudData.xpLevel.ToString();
					UIControl.Instance.xpProgressLocalText.text = StaticValue.xpLevel.ToString();

					UIControl.Instance.showChooseSaveOption();

				}
				else
				{
					Debug.Log("GPS :: local Data is greator ");
				}
				isSyncCompleted = true;

			}


		}
		
		else if (byteArr == null && meGameController.playerData.userID.Equals("User01")==false)
		{
			Debug.Log("GPS :: user loged in with two diffrent ids ");
			meGameController.playerData = new PlayerData();
			meGameController.playerData.userID = getUserID();
			meGameController.controller.save();
			isSyncCompleted = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}
		else
		{
			isSyncCompleted = true;
		}
	}

	/// <summary>
	/// Replaces local data with the cloud copy, saves it, and reloads scene 0 so the game restarts
	/// from the new data. It does nothing if no cloud copy has been decoded.
	/// </summary>
	public void loadCloudDataToLocal()
	{
		if (cloudData != null)
		{
			Debug.Log("GPS :: Loading scean");

			meGameController.playerData = cloudData;
			Debug.Log("GPS :: Loading scean ::" + meGameController.playerData.totalCoins + " plots :: " + meGameController.playerData.plotDataList.Count);
			meGameController.controller.save();
			isSyncCompleted = true;

			UnityEngine.SceneManagement.SceneManager.LoadScene(0);

		}
	}



	#endregion

	/// <summary>
	/// Sign-out runs only when the internet check passes; clearing isSyncCompleted blocks cloud
	/// saves until the next sync.
	/// </summary>
	public void signOut()
	{
		if (mePluginManager.instance.checkInternetAvailability())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();

			meGameController.playerData.isLogedInGPS = false;
			islocalLogin = false;

			if (settingsMenuController.instance != null)
			{
				settingsMenuController.instance.setGooglePlayStatus();
			}
			isSyncCompleted = false;


		}

	}

	private string getUserID()
	{
		return Social.localUser.id;
	}


	#region DELETESAVEDGAME

	/// <summary>
	/// Opens the same slot with a longest-playtime conflict strategy; DeleteSavedGame deletes it
	/// once the open succeeds.
	/// </summary>
	public void DeleteGameData()
	{
		string filename = "RupeeRace";
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, DeleteSavedGame);
	}

	public void DeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
			savedGameClient.Delete(game);

			Debug.Log("GPs :: deleted");

		}
	}

	#endregion


	/// <summary>
	/// Treats cloudData.quitTime as seconds since the Unix epoch and shows the time since then as
	/// h:mm:ss. With 3725 seconds elapsed: hours 1.03 gives 1, 3725 % 3600 = 125 gives 2 minutes,
	/// and 125 % 60 gives 5 seconds, so the display reads "1:02:05".
	/// </summary>
	private void calculateOflineTime()
	{

		Debug.Log("GPs :: deleted");
		double nowSeconds;
		double quitTime = cloudData.quitTime;
		DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		nowSeconds = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		double offlineSeconds = nowSeconds - quitTime;
		float hours = (float)(offlineSeconds) / 3600;
		float minutes = (float)(offlineSeconds % 3600) / 60;
		float seconds = (float)((offlineSeconds % 3600) % 60);

		UIControl.Instance.cloudTimeText.text = string.Empty + (int)hours + ":" + ((int)minutes).ToString("00") + ":" + ((int)seconds).ToString("00");
	}

	/// <summary>
	/// The PlayerPrefs key is set before the request, so the email lookup and its analytics event
	/// run at most once per device, even if the request fails.
	/// </summary>
	private void getUserEmail()
	{
		if (!PlayerPrefs.HasKey("userEmail"))
		{
			PlayerPrefs.SetInt("userEmail", 1);
			PlayGamesPlatform.Instance.GetUserEmail((GooglePlayGames.BasicApi.CommonStatusCodes status, string email) =>
			{
				if (status == GooglePlayGames.BasicApi.CommonStatusCodes.Success)
				{
					meAnalyticsController.instance.setGPSEvent(getUserID(), email);
				}
				else
				{
					Debug.Log("Error getting email: " + status);
				}
			});
		}
	}
}

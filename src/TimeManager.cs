/*
 * Saves game data when the app quits or pauses and schedules local notifications on pause; on
 * resume it reloads data only once isGameLoaded is true.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {

	public double diffTime;

	public double oldTime;
	public double newTime;

	public meGameController gameController;
	public bool isUIActive;
	public bool isGameLoaded;

	// Use this for initialization
	void Awake ()
	{
		gameController = FindObjectOfType<meGameController> ();
	}

	void OnApplicationQuit() {
		gameController.SaveData ();
   }

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			print ("paused");
			gameController.SaveData ();

			mePluginManager.instance.notification.setLocalNotifications ();
		} else {
			if (isGameLoaded) {
				gameController.LoadData ();
			}

		}
	}

}

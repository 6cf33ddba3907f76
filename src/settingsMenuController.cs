/*
 * Drives the settings popup: on enable it registers itself in the static instance, refreshes the
 * Google Play sign-in state and shows sound and music icons from PlayerPrefs. Signed-in users see
 * achievement and leaderboard buttons; otherwise a Sign In label is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class settingsMenuController : MonoBehaviour {

	public static settingsMenuController instance;

	public Text googlePlayStatusText;
	public GameObject achievementBtn, leaderboardBtn;
	
	void OnEnable () 
	{
		instance =	this;
		checkAndSetButtons ();
		
		// GetInt returns 0 for a missing key, so unset Sound or Music preferences show the off
		// icons.
		if(UnityEngine.PlayerPrefs.GetInt("Sound") == 1)
		{
			UIControl.Instance.soungImg.sprite = UIControl.Instance.soundOn;
		}
		else
		{
			UIControl.Instance.soungImg.sprite = UIControl.Instance.soundOff;
		}
		
		Debug.Log("Music img "+UnityEngine.PlayerPrefs.GetInt("Music"));
		
		if (UnityEngine.PlayerPrefs.GetInt("Music") == 1)
		{
			UIControl.Instance.musicImg.sprite = UIControl.Instance.musicOn;
		}
		else
		{
			UIControl.Instance.musicImg.sprite = UIControl.Instance.musicOff;
		}
	}

	/// <summary>
	/// Start runs after the first OnEnable, so the first opening checks sign-in state twice.
	/// </summary>
	void Start(){
		checkAndSetButtons ();
	}

	private void checkAndSetButtons(){
		mePluginManager.instance.gpsController.CheckUserLoggedIn ();
		setGooglePlayStatus ();
	}

	public void setGooglePlayStatus(){
		if (mePluginManager.instance.gpsController.islocalLogin) {
			googlePlayStatusText.transform.parent.gameObject.SetActive (false);
			achievementBtn.SetActive (true);
			leaderboardBtn.SetActive (true);
		}else{
			googlePlayStatusText.transform.parent.gameObject.SetActive(true);
			googlePlayStatusText.text = "Sign In";
			achievementBtn.SetActive(false);
			leaderboardBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Both plugin buttons close the settings popup after calling the plugin.
	/// </summary>
	public void onAchievementBtnClick(){
		AudioManager.Instance.PlayGreenButtonAudio();
		mePluginManager.instance.showAchievements ();
		UIControl.Instance.settingPopup.SetActive(false);
	}

	public void onLeaderboardBtnClick(){
		AudioManager.Instance.PlayGreenButtonAudio();
		mePluginManager.instance.showLeaderboard();
		UIControl.Instance.settingPopup.SetActive(false);
	}

	public void onGpsBtnClick(){
		AudioManager.Instance.PlayGreenButtonAudio();
		mePluginManager.instance.authonticateUserWithGPS ();
	}
}

/*
 * Plays the startup sequence by scheduling each step with Invoke at a delay set in the Inspector:
 * the logo is hidden, story music and story play, then the title, the rupee effect, the transition
 * effect, the splash screen is hidden, the HUD appears and game data is initialised. On the first
 * run, before the story is finished, every step from the title on is pushed back by sorytime, and
 * the transition onward by one more second. The back key is disabled while the logo is hidden and
 * enabled again at the end of InitGameData.
 */
using Spine.Unity;
using System;
using UnityEngine;

public class LoadGame : MonoBehaviour
{
	public GameObject splashScreenObj;

	public GameObject transitionEffect;

	public GameObject titleObj;

	public GameObject rupeeEffObj;

	public GameObject makeInIndiaLogo;

	public GameObject makeInIndiaObj;

	public GameObject progressBar;

	public Animator hudAnimator;

	public Animator cityButtonAnimator;

	public GameObject storyObj;

	public SkeletonAnimation gameTitleAnim;

	public SkeletonAnimation ruppeEffAnim;

	public float makeInIndiaTime = 1.5f;

	public float storyMusicTime = 1f;

	public float startStoryTime = 2f;

	public float titleTime = 2f;

	public float rupeeEffTime = 1.5f;

	public float transitionEffTime = 3f;

	public float hideSplashTime = 5f;

	public float activeHudTime = 6f;

	public float inItGameDataTime = 6.5f;

	public float sorytime = 20f;

	private void Start()
	{
		// All delays are computed here, before startStory sets the flag. With the defaults,
		// titleTime becomes 22, transitionEffTime 24, hideSplashTime 26 and activeHudTime 27.
		if (!StaticValue.bIsStoryFinished)
		{
			this.titleTime += this.sorytime;
			this.rupeeEffTime += this.sorytime;
			this.transitionEffTime += this.sorytime + 1f;
			this.hideSplashTime += this.sorytime + 1f;
			this.activeHudTime += this.sorytime + 1f;
			this.inItGameDataTime += this.sorytime + 1f;
		}
		base.Invoke("PlayStoryMusic", this.storyMusicTime);
		if (StaticValue.isHarvestDone)
		{
			// After a harvest, the logo step runs with no delay.
			this.makeInIndiaTime = 0f;
		}
		base.Invoke("MakeInIndiaDisable", this.makeInIndiaTime);
		base.Invoke("startStory", this.startStoryTime);
		base.Invoke("TitleActive", this.titleTime);
		base.Invoke("RupeeEffectActive", this.rupeeEffTime);
		base.Invoke("ActivateTransitionEffect", this.transitionEffTime);
		base.Invoke("HideSplashScreenObj", this.hideSplashTime);
		base.Invoke("ActiveHUD", this.activeHudTime);
		base.Invoke("InitGameData", this.inItGameDataTime);
	}

	/// <summary>
	/// This runs at 1 s, before startStory sets the flag at 2 s, so on the first run the music
	/// plays and the progress bar stays hidden.
	/// </summary>
	private void PlayStoryMusic()
	{
		if (StaticValue.bIsStoryFinished)
		{
			this.progressBar.SetActive(true);
			return;
		}
		AudioManager.Instance.storyMusic.Play();
	}

	private void MakeInIndiaDisable()
	{
		this.makeInIndiaLogo.SetActive(false);
		this.makeInIndiaObj.SetActive(false);
		BackKeyManager.Instance.isReady = false;
	}

	/// <summary>
	/// By this time on the first run startStory has set the flag, so the progress bar is shown
	/// here.
	/// </summary>
	private void TitleActive()
	{
		this.splashScreenObj.SetActive(true);
		if (StaticValue.bIsStoryFinished)
		{
			this.progressBar.SetActive(true);
		}
		this.storyObj.SetActive(false);
		this.titleObj.SetActive(true);
		AudioManager.Instance.PlayTitleAudio();
		this.gameTitleAnim.state.SetAnimation(0, "LogoAnim", false);
	}

	public void startStory()
	{
		if (StaticValue.bIsStoryFinished)
		{
			this.progressBar.SetActive(true);
			return;
		}
		this.storyObj.SetActive(true);
		StaticValue.bIsStoryFinished = true;
	}

	private void RupeeEffectActive()
	{
		this.rupeeEffObj.SetActive(true);
		AudioManager.Instance.PlayRupeeAudio();
		this.ruppeEffAnim.state.SetAnimation(0, "animation", false);
	}

	private void ActivateTransitionEffect()
	{
		AudioManager.Instance.PlayCloudAudio();
		this.transitionEffect.SetActive(true);
	}

	private void HideSplashScreenObj()
	{
		this.splashScreenObj.SetActive(false);
	}

	private void ActiveHUD()
	{
		this.hudAnimator.enabled = true;
		// The rainbow button appears only once unlockPlotIndex is above 2.
		if (StaticValue.unlockPlotIndex <= 2)
		{
			UIControl.Instance.rainbowButtonObj.SetActive(false);
		}
		else
		{
			UIControl.Instance.rainbowButtonObj.SetActive(true);
		}
	}

	private void InitGameData()
	{
		UnityEngine.Debug.Log("int game data------------ " + StaticValue.isHarvestDone);
		GameManager gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
		DailyDoubleControl dailyDoubleControl = UnityEngine.Object.FindObjectOfType<DailyDoubleControl>();
		dailyDoubleControl.CheckDailyDouble();
		TutorialController.instance.startTutorial();
		// Popups appear only for a player who has coins and has finished the tutorial; the daily
		// double popup takes priority and resets the saved daily harvest count to 0.
		if (StaticValue.totalCoins != 0.0 && TutorialController.instance.isTutorialFinished())
		{
			if (StaticValue.isDailyDoubleAvailable)
			{
				UnityEngine.Debug.Log("daily double popup shows here...");
				UIControl.Instance.dailyDoublePopup.SetActive(true);
				StaticValue.isCityCardActive = true;
				PlayerPrefs.SetInt("DailyHarvestCount", 0);
			}
			else
			{
				UIControl.Instance.coinAwayPopup.SetActive(true);
			}
		}
		double totalKarma = 0.0;
		for (int i = 0; i < gameManager.PlotList.Count; i++)
		{
			TileManager tileManager = gameManager.PlotList[i].GetComponent<TileManager>();
			totalKarma += tileManager.karma;
		}
		// The train uses the same 100-karma threshold as the harvest button.
		if (totalKarma >= 100.0)
		{
			gameManager.trainObj.SetActive(true);
		}
		if (StaticValue.isHarvestDone)
		{
			UIControl.Instance.postHarvestPopup.SetActive(true);
		}
		meGameController.controller.canSaveDataToFile = true;
		BackKeyManager.Instance.isReady = true;
		// The key is written after the first authentication attempt, so this runs once per
		// install.
		if (!PlayerPrefs.HasKey("ForceLogin"))
		{
			mePluginManager.instance.gpsController.AuthenticateUserForGPS();
			PlayerPrefs.SetInt("ForceLogin", 1);
		}
	}
}

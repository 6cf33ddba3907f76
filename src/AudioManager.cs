/*
 * Keeps one audio source per game sound with a public Play method for each, every one routed
 * through PlaySound so the Sound setting gates them all. Awake publishes the component through the
 * static Instance for other scripts to call; Start reads the Music setting once, so a later change
 * does not start the music from here. storyMusic, the two town clips and boxAppearPref are not
 * used in this class.
 */
using UnityEngine;

/// <summary>
/// The game's sounds. Each sound plays only while the "Sound" setting is on (1); the background
/// music starts when the "Music" setting is on (1).
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the last AudioManager to wake wins, and it is null before then.
	/// </summary>
	public static AudioManager Instance;

	public AudioSource backgroundMusic;
	public AudioSource storyMusic;
	public AudioClip townBgMusic;
	public AudioClip townBonusMusic;
	public GameObject boxAppearPref;

	public AudioSource buttonAudio;
	public AudioSource greenButtonAudio;
	public AudioSource upgradeButtonAudio;
	public AudioSource cardFlipAudio;
	public AudioSource cardPopAudio;
	public AudioSource chestDropAudio;
	public AudioSource chestOpenAudio;
	public AudioSource cloudAudio;
	public AudioSource plotSelectedAudio;
	public AudioSource popupAppearAudio;
	public AudioSource popupDisappearAudio;
	public AudioSource rupeeAudio;
	public AudioSource titleAudio;
	public AudioSource trainInAudio;
	public AudioSource trainVissleAudio;
	public AudioSource tutorialBoardAudio;
	public AudioSource unlockPlotAudio;
	public AudioSource upgradeAvailableAudio;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		// PlayerPrefs.GetInt gives 0 for a key never saved, so music stays off until Music is
		// saved as 1.
		if (PlayerPrefs.GetInt ("Music") == 1)
		{
			backgroundMusic.Play ();
		}
	}

	private void PlaySound (AudioSource source)
	{
		// Only exactly 1 plays: 0, 2 or an unsaved setting leave every sound silent.
		if (PlayerPrefs.GetInt ("Sound") == 1)
		{
			source.Play ();
		}
	}

	public void PlayButtonAudio ()
	{
		PlaySound (buttonAudio);
	}

	public void PlayGreenButtonAudio ()
	{
		PlaySound (greenButtonAudio);
	}

	public void PlayUpgradeButtonAudio ()
	{
		PlaySound (upgradeButtonAudio);
	}

	public void PlayCardFlipAudio ()
	{
		PlaySound (cardFlipAudio);
	}

	public void PlayCardPopAudio ()
	{
		PlaySound (cardPopAudio);
	}

	public void PlayChestDropAudio ()
	{
		PlaySound (chestDropAudio);
	}

	public void PlayChestOpenAudio ()
	{
		PlaySound (chestOpenAudio);
	}

	public void PlayCloudAudio ()
	{
		PlaySound (cloudAudio);
	}

	public void PlayPlotSelectedAudio ()
	{
		PlaySound (plotSelectedAudio);
	}

	public void PlayPopupAppearAudio ()
	{
		PlaySound (popupAppearAudio);
	}

	public void PlayPopupDisappearAudio ()
	{
		PlaySound (popupDisappearAudio);
	}

	public void PlayRupeeAudio ()
	{
		PlaySound (rupeeAudio);
	}

	public void PlayTitleAudio ()
	{
		PlaySound (titleAudio);
	}

	public void PlayTrainInAudio ()
	{
		PlaySound (trainInAudio);
	}

	public void PlayTrainVissleAudio ()
	{
		PlaySound (trainVissleAudio);
	}

	public void PlayTutorialBoardAudio ()
	{
		PlaySound (tutorialBoardAudio);
	}

	public void PlayUnlockPlotAudio ()
	{
		PlaySound (unlockPlotAudio);
	}

	public void PlayUpgradeAvailableAudio ()
	{
		PlaySound (upgradeAvailableAudio);
	}
}

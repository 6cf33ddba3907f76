/*
 * Sets up the rain bonus popup. On enable it finds RainTimerControl and picks buttons and text by
 * whether StaticValue.rainRemainTime is still positive: an extend offer with watchToExtendButton,
 * or the first offer with pumpItButton. The OK button is hidden in both cases. In town mode the
 * icon and titles switch to the wind wording. Each frame it copies the rain timer's text, or
 * clears it when no RainTimerControl exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PumpItUpPopupScript : MonoBehaviour
{
    public Text pumpItTimerTxt;
    public Text pumpItInfoTxt;
    public Text pumpItTitleTxt;
    public Text pumpItupButtonTxt;

    public GameObject pumpItButton;
    public GameObject watchToExtendButton;
    public GameObject pumpItUpOkButton;
    public GameObject image;
    public bool isVideoAdAvailable;
    public bool isInternetActive;


    public Image icon;
    public Sprite windIcon;

    public RainTimerControl rainTimerControl;

    void OnEnable()
    {
        rainTimerControl = FindObjectOfType<RainTimerControl>();
        PlayPumpItAds();
        // Runs after PlayPumpItAds, so the wind title replaces the "PUMP IT UP" title just set,
        // while the info text stays as PlayPumpItAds left it.
        if (StaticValue.isTownActiveBool)
        {
            icon.sprite = windIcon;
            pumpItTitleTxt.text = "WIND IT UP";
            pumpItupButtonTxt.text = "WIND IT UP";
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (rainTimerControl != null)
        {
            pumpItTimerTxt.text = rainTimerControl.rainTimer.text;
        }
        else
        {
            pumpItTimerTxt.text = "";
        }
    }

    public void PlayPumpItAds()
    {
        if (StaticValue.rainRemainTime > 0)
        {
            pumpItTitleTxt.text = "PUMP IT UP";
            pumpItInfoTxt.text = "Extend 2x Profits upto 24 hours";
            pumpItButton.SetActive(false);
            watchToExtendButton.SetActive(true);
            pumpItUpOkButton.SetActive(false);
            // The button sound plays only in the extend branch, when rain time is still running.
            AudioManager.Instance.PlayButtonAudio();
        }
        else
        {
            pumpItTitleTxt.text = "PUMP IT UP";
            pumpItInfoTxt.text = "Watch a short video and get 2x Profits for 4 hours";
            pumpItButton.SetActive(true);
            watchToExtendButton.SetActive(false);
            pumpItUpOkButton.SetActive(false);
        }
    }
}

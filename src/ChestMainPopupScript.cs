/*
 * Chest popup that shows the stored free-chest count and switches between a countdown and a
 * watch-now button for the video chest. It refreshes the chest notification when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestMainPopupScript : MonoBehaviour {

     public GameObject chestCntBg;
     public Text chestCntTxt;
     public Button freeChestButton;

     public GameObject chestWatchNowButton;
    public Text adChestWatchNowRemainTimerTxt;

	public int myChestCnt = 3;
    public ChestVideoAdsTimeControl chestVideoAdsTimeControl;
    public RRChestSystem rrChestSystem;

    void Start()
    {
        Debug.Log("name +++++ " + chestVideoAdsTimeControl.gameObject.name);
    }

    void OnEnable()
    {
        // Re-enabling the timer component on each opening makes Update show the countdown first.
        // The watch button appears only while that component is disabled.
        chestVideoAdsTimeControl.enabled = true;
        if (StaticValue.chestCount > 0)
        {
            chestCntBg.SetActive(true);
            chestCntTxt.gameObject.SetActive(true);
            chestCntTxt.text = "" + StaticValue.chestCount;
            freeChestButton.interactable = true;
        }
        else
        {
            chestCntBg.SetActive(false);
            chestCntTxt.gameObject.SetActive(false);
            freeChestButton.interactable = false;
        }
    }
    void OnDisable()
    {
        if (rrChestSystem != null)
        {
            rrChestSystem.UpdateChestNotification();
        }
    }

    void Update()
    {
        if(chestVideoAdsTimeControl.isVideoChestActive == false)
        {
            adChestWatchNowRemainTimerTxt.text = chestVideoAdsTimeControl.chestRemainTime;
        }
        // The component's enabled state, not isVideoChestActive, decides whether the countdown or
        // the watch button is visible.
        if (chestVideoAdsTimeControl.enabled)
        {
            adChestWatchNowRemainTimerTxt.gameObject.SetActive(true);
            adChestWatchNowRemainTimerTxt.text = "" + chestVideoAdsTimeControl.chestRemainTime;
            chestWatchNowButton.SetActive(false);
        }
        else
        {
            chestWatchNowButton.SetActive(true);
            adChestWatchNowRemainTimerTxt.gameObject.SetActive(false);
        }
    }
}

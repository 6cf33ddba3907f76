/*
 * Counts StaticValue.chestVideoAdsRemainTime down by frame time and formats it as an HH:MM:SS
 * string that other scripts read. When it reaches zero, it sets isVideoChestActive and disables
 * itself, so Update stops until another script enables it again.
 */
using UnityEngine;

public class ChestVideoAdsTimeControl : MonoBehaviour
{
    public string chestRemainTime;
    public ChestManager chestManager;
    public ChestBoxAnimControl chestBoxAnimControl;
    public bool isVideoChestActive;

    // Update is called once per frame
    void Update()
    {
        // The parts are split before the subtraction, so the text shows the value from the start
        // of the frame. For example, 3725.4 s becomes 1 h, 2 min and 5 s, shown as "01:02:05".
        float _hour = StaticValue.chestVideoAdsRemainTime / 3600;
        float _minut = (StaticValue.chestVideoAdsRemainTime % 3600) / 60;
        float _seconds = StaticValue.chestVideoAdsRemainTime % 3600 % 60;
        StaticValue.chestVideoAdsRemainTime -= Time.deltaTime;

        chestRemainTime = ((int)_hour).ToString("00") + ":"
                                       + ((int)_minut).ToString("00") + ":"
                                       + ((int)_seconds).ToString("00");
        if (StaticValue.chestVideoAdsRemainTime <= 0)
        {
            isVideoChestActive = true;
            this.enabled = false;
        }
    }

    
}

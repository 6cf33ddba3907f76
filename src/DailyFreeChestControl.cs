/*
 * Works out the local time of day and clears the daily chest collected flag once that time, plus
 * the offset, reaches maxSeconds. It always asks ChestManager to refresh chest status afterwards.
 * Both managers are found in Awake, so LoadDailyChest must run after Awake.
 */
using System;
using UnityEngine;

public class DailyFreeChestControl : MonoBehaviour {

    public int totalSeconds = 0; //also print as current time
    public int maxSeconds = 86400;
    public int offsetSeconds = 0;

    int hourSec;
    int minSec;

    public string curTime;

    ChestBoxAnimControl chestBoxAnimationControl;
    ChestManager chestManager;

    void Awake ()
    {
        chestBoxAnimationControl = FindObjectOfType<ChestBoxAnimControl> ();
        chestManager = FindObjectOfType<ChestManager> ();
    }


    public void LoadDailyChest ()
    {
        hourSec = DateTime.Now.Hour * 3600;
        minSec = DateTime.Now.Minute * 60;
        // Seconds since midnight plus offsetSeconds, worked out as in the daily double control;
        // without an offset the value stays below 86400, so the reset below does not fire.
        totalSeconds = hourSec + minSec + DateTime.Now.Second + offsetSeconds;

        float hours = (totalSeconds / 3600.0f);
        float minutes = (totalSeconds % 3600.0f / 60.0f);
        float seconds = (totalSeconds % 3600.0f % 60.0f);


        curTime = "" + (int)hours + ":" + (int)minutes + ":" + (int)seconds;

        if (totalSeconds >= maxSeconds && StaticValue.isDailyChestCollected)
        {
            StaticValue.isDailyChestCollected = false;
        }

        if (!StaticValue.isDailyChestCollected)
        {
            ActiveChestBox ();
        }

        chestManager.UpdateChestStatus ();
            
    }

    void ActiveChestBox ()
    {
    }

   
} //END class

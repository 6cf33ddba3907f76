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
        totalSeconds = hourSec + minSec + DateTime.Now.Second + offsetSeconds;

        float h1 = (totalSeconds / 3600.0f);
        float m1 = (totalSeconds % 3600.0f / 60.0f);
        float s1 = (totalSeconds % 3600.0f % 60.0f);


        curTime = "" + (int)h1 + ":" + (int)m1 + ":" + (int)s1;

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

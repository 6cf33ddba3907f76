/*
 * Runs a repeating 24-hour countdown from when it starts and logs the time remaining every frame.
 * The countdown restarts once a full day has passed since startTime.
 */
using UnityEngine;
using System;

public class timeTest : MonoBehaviour
{

    DateTime startTime;

    TimeSpan currentTime;

    TimeSpan oneDay = new TimeSpan(24, 0, 0);

    // Use this for initialization
    void Start ()
    {
        StartTime();
    }
	
	// Update is called once per frame
	void Update ()
    {
        currentTime = (DateTime.UtcNow - startTime);

        if(currentTime >= oneDay)
        {
            StartTime();
        }

        Debug.Log(GetTime(currentTime));
    }

    void StartTime()
    {
        startTime = DateTime.UtcNow;
    }

    string GetTime(TimeSpan time)
    {
        var v = oneDay - time;
        // The parts are not zero-padded, so 23 hours, 5 minutes and 9 seconds prints as 23:5:9.
        return v.Hours + ":" + v.Minutes + ":" + v.Seconds;
    }
}

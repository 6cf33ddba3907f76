/*
 * Opens a daily double window in the last secondsToNextRewardMax seconds before local midnight if
 * the reward has not been collected, then counts down to midnight in timeRemaining. Outside that
 * window the object switches itself off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyDoubleSystem : MonoBehaviour {
    [HideInInspector]
    public int maxSeconds = 86400;
    [HideInInspector]
    public int halfSeconds = 43200;

    public float secondsToNextReward = 0;
    public float secondsToNextRewardMax = 0;

    public string timeRemaining;

    void OnEnable() {
        Debug.Log ("timeremaining for next reward :: " + (maxSeconds - DateTime.Now.TimeOfDay.TotalSeconds + halfSeconds));
        // This is the number of seconds left until midnight; at 18:00 it is 86400 - 64800 = 21600.
        secondsToNextReward = (float)(maxSeconds - DateTime.Now.TimeOfDay.TotalSeconds);

        if (secondsToNextReward <= secondsToNextRewardMax && !StaticValue.isDailyDoubleCollected) {
            StaticValue.isDailyDoubleAvailable = true;
        } else {
            gameObject.SetActive (false);
            // Returning here skips starting the countdown on the object that was just deactivated.
            return;
        }

        StartCoroutine (dailydoubleTimer ());

    }

    IEnumerator dailydoubleTimer() {
        while (secondsToNextReward >= 0) {
            float hours = (secondsToNextReward / 3600.0f);
            float minutes = (secondsToNextReward % 3600.0f / 60.0f);
            float seconds = (secondsToNextReward % 3600.0f % 60.0f);

            // The parts are zero padded, so 21600 shows as "6:00:00"; the count drops by one each
            // scaled second.
            timeRemaining = "" + (int)hours + ":" + ((int)minutes).ToString("00") + ":" + ((int)seconds).ToString("00");
            secondsToNextReward--;
        
            yield return new WaitForSeconds (1);
        }
    }
}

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

    public float secondsRemainingSecondsForNextReward = 0;
    public float secondsRemainingSecondsForNextRewardMax = 0;

    public string timeRemaining;

    void OnEnable() {
        Debug.Log ("timeremaining for next reward :: " + (maxSeconds - DateTime.Now.TimeOfDay.TotalSeconds + halfSeconds));
        secondsRemainingSecondsForNextReward = (float)(maxSeconds - DateTime.Now.TimeOfDay.TotalSeconds);

        if (secondsRemainingSecondsForNextReward <= secondsRemainingSecondsForNextRewardMax && !StaticValue.isDailyDoubleCollected) {
            StaticValue.isDailyDoubleAvailable = true;
        } else {
            gameObject.SetActive (false);
            return;
        }

        StartCoroutine (dailydoubleTimer ());

    }

    IEnumerator dailydoubleTimer() {
        while (secondsRemainingSecondsForNextReward >= 0) {
            float hours = (secondsRemainingSecondsForNextReward / 3600.0f);
            float minutes = (secondsRemainingSecondsForNextReward % 3600.0f / 60.0f);
            float seconds = (secondsRemainingSecondsForNextReward % 3600.0f % 60.0f);

            timeRemaining = "" + (int)hours + ":" + ((int)minutes).ToString("00") + ":" + ((int)seconds).ToString("00");
            secondsRemainingSecondsForNextReward--;
        
            yield return new WaitForSeconds (1);
        }
    }
}

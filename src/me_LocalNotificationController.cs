/*
 * Schedules and cancels Android local notifications through EtceteraAndroid, giving each scheduled
 * notification the next request id from 10 upward. setLocalNotifications first cancels everything.
 * It then schedules reminders from the timers in StaticValue plus three fixed inactivity
 * reminders, taking texts from Msg.
 */
using UnityEngine;
using Prime31;
using System;


public class me_LocalNotificationController{

    /// <summary>
    /// Next request id to hand out. CancelNotifications walks it back down to 10, so ids are reused
    /// after each cancel.
    /// </summary>
    int RequestCounter = 10;
    public me_LocalNotificationController() { 
   
    }

	void setLocalNotification (string Info,long sec) {
        // A zero or negative delay is dropped without using an id, so an expired timer schedules
        // nothing.
        if (sec <= 0)
        {
            return;
        }
        EtceteraAndroid.scheduleNotification(sec, "Rupee Race", Info, string.Empty, string.Empty, RequestCounter);
        Debug.Log("GPS noti :: set to " + Info + " for  : " + sec);
        RequestCounter++;
	}

    /*
      * This method Canceller all the previously flaged notification
      */
    public void CancelNotifications()
    {
        // Cancels each id from the current counter down to 11, then 10, leaving the counter at 10.
        // After ids 10, 11 and 12 were used the counter is 13, so ids 13 down to 10 are cancelled.
        while (RequestCounter > 10)
        {
            EtceteraAndroid.cancelNotification(RequestCounter);
            RequestCounter--;
        }
        EtceteraAndroid.cancelNotification(RequestCounter);
        cancelAllNotifications();
    }

    // cancel all notification
    void cancelAllNotifications()
    {
        EtceteraAndroid.cancelAllNotifications();
    }

    public void setLocalNotifications()
    {
        CancelNotifications();
        // The early warning fires 10 minutes before rainRemainTime runs out, and only when more
        // than 600 seconds remain. For 900 seconds left, it is scheduled at 300. isTownActiveBool
        // picks the windmill or the pump text.
        if (StaticValue.rainRemainTime > 10 * 60)  // plot fail inform before
            if(StaticValue.isTownActiveBool)
                setLocalNotification(Msg.msg_wind_goingto_stop.Value, Convert.ToInt64(StaticValue.rainRemainTime) - 10 * 60);
            else
                setLocalNotification(Msg.msg_rain_goingto_stop.Value, Convert.ToInt64(StaticValue.rainRemainTime) - 10 * 60);

        if (StaticValue.isTownActiveBool) // plot fail inform at
            setLocalNotification(Msg.msg_wind_stop.Value, Convert.ToInt64(StaticValue.rainRemainTime));
        else
            setLocalNotification(Msg.msg_rain_stop.Value, Convert.ToInt64(StaticValue.rainRemainTime));

        setLocalNotification(Msg.msg_chest_available.Value, Convert.ToInt64(StaticValue.chestVideoAdsRemainTime));

        // Inactivity reminders at 3, 5 and 7 days each take their own id.
        setLocalNotification(Msg.msg_daysinactivity.Value, 72 * 60 * 60); // 3 days
        setLocalNotification(Msg.msg_daysinactivity.Value, 120 * 60 * 60); // 5 days
        setLocalNotification(Msg.msg_daysinactivity.Value,7* 24 * 60 * 60); //7 days

        if (StaticValue.unlockPlotIndex >= 5)  // ask to harvest after train unlocked
            setLocalNotification(Msg.msg_Harvest.Value, Convert.ToInt64(StaticValue.harvestRemainTime));
    }
}

/// <summary>
/// Each static property builds a new Msg on every read, so changing Value on one instance does not
/// affect the next read.
/// </summary>
public class Msg
{
    private Msg(string value)
    {
        Value = value;
    }

    public string Value { get; set; }

    public static Msg msg_rain_stop { get { return new Msg("Pump has been switched off! activate now!"); } }

    public static Msg msg_rain_goingto_stop { get { return new Msg("Pump is about to exhaust!"); } }

    public static Msg msg_wind_stop { get { return new Msg("WindMill has turned off! activate now!"); } }

    public static Msg msg_wind_goingto_stop { get { return new Msg("WindMill is about to stop!"); } }
    
    public static Msg msg_plotunlock_available { get { return new Msg("You have enough fold to unlock plots!"); } }

    public static Msg msg_daysinactivity { get { return new Msg("Rupee Race misses you!"); } }

    public static Msg msg_chest_available { get { return new Msg("Fresh baked chest is now available! New cards!"); } }

    public static Msg msg_Harvest { get { return new Msg("Train is now ready to go!"); } }
}

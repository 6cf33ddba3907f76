/*
 * Turns game moments into Unity Analytics custom events. Each public method builds a new
 * dictionary of its arguments under fixed keys and passes it, with a fixed event name, through
 * SendEvent. Callers reach the component through the static instance, which is set by whichever
 * object wakes last. The methods keep no state of their own, so they can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics: each method sends one named event with its arguments.
/// </summary>
public class meAnalyticsController : MonoBehaviour
{
	/// <summary>
	/// Null until an object with this component wakes, so a caller that runs before then finds
	/// nothing here.
	/// </summary>
	public static meAnalyticsController instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Every event name and payload goes through this one call to Analytics.CustomEvent.
	/// </summary>
	private void SendEvent(string eventName, Dictionary<string, object> data)
	{
		Analytics.CustomEvent(eventName, data);
	}

	public void setTutorialEvent(string step)
	{
		SendEvent("Tutorial", new Dictionary<string, object> { { "step", step } });
	}

	public void setArena(string arena)
	{
		SendEvent("Arena", new Dictionary<string, object> { { "arena", arena } });
	}

	/// <summary>
	/// The event is named after the enum member through ToString, and reward is its only parameter.
	/// </summary>
	public void setVideoEvent(EventName eventName, string reward)
	{
		SendEvent(eventName.ToString(), new Dictionary<string, object> { { "reward", reward } });
	}

	public void setChestReceivedEvent(string from)
	{
		SendEvent("Chest_Received", new Dictionary<string, object> { { "from", from } });
	}

	public void setChestRewardEvent(string reward1, string reward2, string reward3)
	{
		SendEvent("Chest_Reward", new Dictionary<string, object> { { "reward1", reward1 }, { "reward2", reward2 }, { "reward3", reward3 } });
	}

	public void setPlotUnlockEvent(int plotNumber)
	{
		SendEvent("Plot_Unlock", new Dictionary<string, object> { { "plot", plotNumber } });
	}

	public void setHarvestEvent(string sellType, string rupees)
	{
		SendEvent("Sell", new Dictionary<string, object> { { "type", sellType }, { "rupees", rupees } });
	}

	public void setPlotEnterEvent(string coins)
	{
		SendEvent("Plant_Mode_Enter", new Dictionary<string, object> { { "coins", coins } });
	}

	/// <summary>
	/// The plants are joined into one comma-separated value: a list of "potato" and "onion" sends
	/// "potato,onion", and an empty list sends an empty string.
	/// </summary>
	public void setPlotExitEvent(List<string> plants, string coins)
	{
		SendEvent("Plant_Mode_Exit", new Dictionary<string, object> { { "plants", string.Join(",", plants) }, { "coins", coins } });
	}

	/// <summary>
	/// Price and rupees are sent as numbers here, not as strings as most other methods send them.
	/// </summary>
	public void setRupeeUpgradeEvent(int price, int totalRupees)
	{
		SendEvent("Rupee_Upgrade", new Dictionary<string, object> { { "price", price }, { "rupees", totalRupees } });
	}

	public void setUpgradeEvent(string currency, string reward, double cost)
	{
		SendEvent("Upgrade", new Dictionary<string, object> { { "currency", currency }, { "reward", reward }, { "cost", cost } });
	}

	public void setScreenEvent(string screen)
	{
		SendEvent("Screen", new Dictionary<string, object> { { "screen", screen } });
	}

	public void setShopEnterEvent(string from)
	{
		SendEvent("Shop_Enter", new Dictionary<string, object> { { "from", from } });
	}

	/// <summary>
	/// The event carries an empty parameter dictionary, as the HUD tap events below do.
	/// </summary>
	public void setShopCloseEvent()
	{
		SendEvent("Shop_Close", new Dictionary<string, object>());
	}

	public void setTownBtnClickEvent(string plots, string cityCards, string rupees)
	{
		SendEvent("Town_Button", new Dictionary<string, object> { { "plots", plots }, { "cityCards", cityCards }, { "rupees", rupees } });
	}

	public void setXpLevelUp(string xpLevel)
	{
		SendEvent("XP_Level_Up", new Dictionary<string, object> { { "level", xpLevel } });
	}

	public void setGPSEvent(string userID, string email)
	{
		SendEvent("GPS_Login", new Dictionary<string, object> { { "userID", userID }, { "email", email } });
	}

	/// <summary>
	/// Name and state are read from StaticValue at the moment of the call, so the event carries
	/// whatever those fields hold then.
	/// </summary>
	public void setUserData()
	{
		SendEvent("User_Data", new Dictionary<string, object> { { "name", StaticValue.userName }, { "state", StaticValue.userState } });
	}

	public void SetHudCardTap()
	{
		SendEvent("HUD_Card_Tap", new Dictionary<string, object>());
	}

	public void SetHudRupeeTap()
	{
		SendEvent("HUD_Rupee_Tap", new Dictionary<string, object>());
	}

	public void SetStatusticTap(string arena, string xpLevel, string videos)
	{
		SendEvent("Statistics_Tap", new Dictionary<string, object> { { "arena", arena }, { "xpLevel", xpLevel }, { "videos", videos } });
	}

	public void SetWhatsNextEvent(string option)
	{
		SendEvent("Whats_Next", new Dictionary<string, object> { { "option", option } });
	}
}

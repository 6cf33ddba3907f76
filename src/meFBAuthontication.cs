using System;
using System.Collections.Generic;
using Facebook.Unity;
using Prime31;
using UnityEngine;

/// <summary>
/// The Facebook connection: log in, the friends gifts can be sent to, the pending gifts (app
/// requests) and the friends' pictures. After a log in, friends and gifts are downloaded and
/// onContentDownloaded is raised; onPicDownloaded is raised with the friend's id for each picture.
/// </summary>
public class meFBAuthontication : MonoBehaviour
{
	public static event Action onContentDownloaded;
	public static event Action<long> onPicDownloaded;

	public List<Friend> invitableFriends = new List<Friend>();
	public List<Gifts> pendingGifts = new List<Gifts>();

	private bool isContentDownloaded;
	private bool isLoginRequest;

	private void Start()
	{
		initializeFacebook();
	}

	public void initializeFacebook()
	{
		FB.Init(OnInitComplete);
	}

	private void OnInitComplete()
	{
		Debug.Log("facebook init, logged in : " + FB.IsLoggedIn);
		if (FB.IsLoggedIn)
		{
			GetUserFriendList();
		}
	}

	public void LoginWithReadPermission()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLogin);
	}

	public void LoginWithPublishPermission()
	{
		FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, OnLogin);
	}

	private void OnLogin(ILoginResult result)
	{
		Debug.Log("facebook login : " + FB.IsLoggedIn + " " + result.Error);
		if (FB.IsLoggedIn)
		{
			EtceteraAndroid.showProgressDialog("Facebook", "Loading friends and gifts");
			isLoginRequest = true;
			GetUserFriendList();
		}
	}

	// Friends first, then the pending gifts; the content is complete after both.
	public void GetUserFriendList()
	{
		FB.API(Util.getUserFriendList(), HttpMethod.GET, OnFriendList);
	}

	private void OnFriendList(IGraphResult result)
	{
		if (DownloadFailed(result))
		{
			return;
		}
		invitableFriends.Clear();
		foreach (object item in Util.deserializeList(result.RawResult))
		{
			Dictionary<string, object> data = (Dictionary<string, object>)item;
			invitableFriends.Add(GetFriend(data));
		}
		FB.API("/me/apprequests", HttpMethod.GET, OnPendingGifts);
	}

	private void OnPendingGifts(IGraphResult result)
	{
		if (DownloadFailed(result))
		{
			return;
		}
		pendingGifts.Clear();
		foreach (object item in Util.deserializeList(result.RawResult))
		{
			Dictionary<string, object> data = (Dictionary<string, object>)item;
			Gifts gift = new Gifts();
			gift.giftId = data["id"].ToString();
			gift.friendFrom = GetFriend((Dictionary<string, object>)data["from"]);
			pendingGifts.Add(gift);
		}
		isContentDownloaded = true;
		Debug.Log("facebook friends : " + invitableFriends.Count + " gifts : " + pendingGifts.Count);
		if (isLoginRequest)
		{
			isLoginRequest = false;
			onContentDownloaded();
		}
	}

	// Without the network the download stops, and so does the login's progress dialog.
	private bool DownloadFailed(IGraphResult result)
	{
		if (result.Error == null)
		{
			return false;
		}
		Debug.Log("facebook download failed : " + result.Error);
		isLoginRequest = false;
		EtceteraAndroid.hideProgressDialog();
		return true;
	}

	// The friend with this id ("id", "name"), known or new; a new friend's picture is downloaded.
	private Friend GetFriend(Dictionary<string, object> data)
	{
		long id = Convert.ToInt64(data["id"]);
		Friend friend = invitableFriends.Find(f => f.Id == id);
		if (friend == null)
		{
			friend = new Friend();
			friend.Id = id;
			friend.Name = (string)data["name"];
			DownloadPicture(friend);
		}
		return friend;
	}

	private void DownloadPicture(Friend friend)
	{
		FB.API(Util.getPictureURL(friend.Id.ToString(), 128, 128), HttpMethod.GET, delegate(IGraphResult result)
		{
			if (result.Texture != null)
			{
				friend.profilePic = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
			}
			if (onPicDownloaded != null)
			{
				onPicDownloaded(friend.Id);
			}
		});
	}

	public void sendGift(string friendId)
	{
		FB.AppRequest("A gift for you from Rupee Race!", new List<string> { friendId }, null, null, null, "gift", "Send a gift", delegate(IAppRequestResult result)
		{
			Debug.Log("facebook gift sent : " + result.RawResult);
		});
	}

	// A friend who has been sent a gift is no longer offered.
	public void saveRequestSend(Friend friend)
	{
		invitableFriends.Remove(friend);
	}

	public void deletRequest(string giftID)
	{
		FB.API("/" + giftID, HttpMethod.DELETE, delegate(IGraphResult result)
		{
			Debug.Log("facebook gift deleted : " + giftID);
		});
	}

	public void deleteGiftFormList(string giftID)
	{
		pendingGifts.RemoveAll(g => g.giftId == giftID);
	}

	public bool isLogedIn()
	{
		return FB.IsLoggedIn;
	}

	public bool getIsContentDownloaded()
	{
		return isContentDownloaded;
	}

	public void signOut()
	{
		FB.LogOut();
		invitableFriends.Clear();
		pendingGifts.Clear();
		isContentDownloaded = false;
	}
}

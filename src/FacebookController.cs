/*
 * Connects UI buttons to the Facebook wrapper component found in the scene, and exposes itself
 * through a static reference so other scripts can reach that wrapper. Login, friend list, sign-out
 * and gift deletion calls are passed straight to the wrapper. When the wrapper raises its
 * content-downloaded event, the progress dialog is hidden and the gift popup is opened.
 */
using System;
using UnityEngine;
using Prime31;
using UnityEngine.UI;

[Serializable]
public class TestingText
{
    public Text txt_InitializeStatus;
    public Text txt_LoginReadStatus;
    public Text txt_FrinedList;
    public Text txt_SendGiftStatus;
    public Text txt_PendingGifts;
    public Image pic;
    /// <summary>
    /// Empties the five text labels and leaves the image as it is.
    /// </summary>
    public void clearText()
    {
        txt_InitializeStatus.text = string.Empty;
        txt_LoginReadStatus.text = string.Empty;
        txt_FrinedList.text = string.Empty;
        txt_SendGiftStatus.text = string.Empty;
        txt_PendingGifts.text = string.Empty;
    }
}
public class FacebookController : MonoBehaviour {
    /// <summary>
    /// The facebook.
    /// </summary>
    public meFBAuthontication facebook;
    /// <summary>
    /// The text.
    /// </summary>
    public TestingText txt;

    /// <summary>
    /// Set in Start, so it stays null until the first Start has run; other scripts such as gift
    /// rows and the gift list read the wrapper through it.
    /// </summary>
    public static FacebookController controller;
    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means only an active controller
        // reacts to the download event.
        meFBAuthontication.onContentDownloaded += onContentDownloadComplete;
    }
    private void OnDisable()
    {
        meFBAuthontication.onContentDownloaded -= onContentDownloadComplete;
    }
    private void onContentDownloadComplete()
    {
        
        // Hides the progress dialog before the popup opens, so the popup is not covered by it.
        EtceteraAndroid.hideProgressDialog();
        openGift();
    }
    void Start() {
        controller = this;
        // Replaces any inspector-assigned wrapper with the first one found in the scene.
        facebook = FindObjectOfType<meFBAuthontication>();
    }

    /// <summary>
    /// Clears the debug.
    /// </summary>
    public void clearDebug() {
        txt.clearText();
    }

    /// <summary>
    /// Initialises the facebook.
    /// </summary>
    public void initializeFacebook() {
        facebook.initializeFacebook();
    }

    public void loginWithReadPermission()
    {
        // Read login is attempted only when the plugin manager reports a connection; otherwise the
        // no-internet notice is shown.
        if(mePluginManager.instance.checkInternetAvailability())
        {
        facebook.LoginWithReadPermission();
        }
        else
        {
           UIControl.Instance.showInternetNotAvailabel();
        }
    }

    /// <summary>
    /// Logins the with write permission.
    /// </summary>
    public void loginWithWritePermission() {

        facebook.LoginWithPublishPermission();
    }

    /// <summary>
    /// Gets the friend list.
    /// </summary>
    public void getFriendList() {
        facebook.GetUserFriendList();        
    }
    /// <summary>
    /// Signs the out.
    /// </summary>
    public void signOut() {
        facebook.signOut();
    }
    public void openGift()
    {

        // Enabling the popup fires GiftController.OnEnable, which resets its lists and builds the
        // send tab.
        UIControl.Instance.facebookGiftPopup.SetActive(true);
    }

    /// <summary>
    /// Asks the wrapper to delete the request with this ID; deleteGiftFromList handles the local
    /// list.
    /// </summary>
    public void deleteGift(string giftID)
    {

        facebook.deletRequest(giftID);
    }
    public void deleteGiftFromList(string giftID)
    {

        facebook.deleteGiftFormList(giftID);
    }
    /// <summary>
    /// Determines whether this instance is facebook login.
    /// </summary>
    /// <returns><c>true</c> if this instance is fb login; otherwise, <c>false</c>.</returns>
    public bool isFbLogin()
    {
        return facebook.isLogedIn();
    }
    public bool isContentDownloaded()
    {
        return facebook.getIsContentDownloaded();
    }

}

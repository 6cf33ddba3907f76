/*
 * Runs the gift popup with two tabs, one for sending gifts to invitable friends and one for
 * opening received gifts. Each tab click starts a coroutine that clears the tab's scroll content
 * and builds one row per entry, spreading the work across frames behind a progress dialog. The
 * rows are also kept in dictionaries keyed by friend ID. When the Facebook wrapper reports that a
 * profile picture has arrived, the matching row in either dictionary refreshes its image.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Prime31;
using UnityEngine.UI;
using System;

[Serializable]
public class ReceivedGift
{
    public GameObject root;
    public Transform scrollContaint;
    public GameObject gift;

    public void show()
    {
        root.SetActive(true);
    }
    public void hide()
    {
        root.SetActive(false);
    }
}
public class GiftController : MonoBehaviour
{
    public GameObject noItems;
    public Sprite deactivTab;
    public Sprite activeTab;
    public Button receivedTabButton;
    public Button sendTabButton;
    public ReceivedGift receivedGift;
    public ReceivedGift sendGift;
    /// <summary>
    /// Maps friend ID to the row shown for that friend; rebuilt by the matching generate coroutine.
    /// </summary>
    IDictionary<long, GiftcontaintBase> receivedGiftItems;
    IDictionary<long, GiftcontaintBase> sendGiftItems;
    void OnEnable()
    {
        // Fresh dictionaries on every enable, so rows from a previous opening are not looked up
        // after their objects are gone.
        receivedGiftItems = new Dictionary<long, GiftcontaintBase>();
        sendGiftItems = new Dictionary<long, GiftcontaintBase>();
        // The popup always opens on the send tab.
        onSendTabClicked();
        meFBAuthontication.onPicDownloaded += onDownloadComplete;
    }
    void OnDisable()
    {
        meFBAuthontication.onPicDownloaded -= onDownloadComplete;
    }

    void onDownloadComplete(long id)
    {
        // A picture may belong to a row on either tab, so both dictionaries are checked.
        if (receivedGiftItems.ContainsKey(id))
        {
            Debug.Log("set ");
            receivedGiftItems[id].setImg();
        }
        if (sendGiftItems.ContainsKey(id))
        {
            sendGiftItems[id].setImg();
        }
    }
    /// <summary>
    /// Makes the send tab active and non-interactable so it cannot be clicked again while shown,
    /// and makes the received tab clickable again.
    /// </summary>
    public void onSendTabClicked()
    {
        StartCoroutine(generateSendGiftUI());
        sendTabButton.image.sprite = activeTab;
        receivedTabButton.image.sprite = deactivTab;
        receivedTabButton.interactable = true;
        sendTabButton.interactable = false;
        receivedGift.hide();
        sendGift.show();
    }
    public void onReceivedTabClicked()
    {
        StartCoroutine(generateReceivedGiftUI());
        sendTabButton.image.sprite = deactivTab;
        receivedTabButton.image.sprite = activeTab;
        receivedTabButton.interactable = false;
        sendTabButton.interactable = true;
        sendGift.hide();
        receivedGift.show();
    }
    public void onClose()
    {
        gameObject.SetActive(false);
    }
    public IEnumerator generateReceivedGiftUI()
    {
        // Only a list that exists and is empty shows the empty notice; a null list goes on to the
        // build branch.
        if(FacebookController.controller.facebook.pendingGifts != null && FacebookController.controller.facebook.pendingGifts.Count == 0)
        {
            noItems.SetActive(true);
        }
        else
        {
        noItems.SetActive(false);
        EtceteraAndroid.showProgressDialog("Loading", string.Empty);
        
        // Removes the previous rows; the short wait below lets these deferred destroys finish
        // before new rows are added.
        foreach (Transform t in receivedGift.scrollContaint.transform)
        {
            Destroy(t.gameObject);
        }
        receivedGiftItems.Clear();
        List<string> deleteGifts = new List<string>();
        deleteGifts.Clear();

        yield return new WaitForSeconds(Time.deltaTime);
        foreach (Gifts gift in FacebookController.controller.facebook.pendingGifts)
        {
            // A second gift from a sender who already has a row is deleted instead of shown, so
            // each sender gets one row. For example, two gifts from friend 7 produce one row, and
            // the second gift's ID is deleted.
            if (receivedGiftItems.ContainsKey(gift.friendFrom.Id))
            {
                Debug.Log("Delete Request " + gift.giftId);
                FacebookController.controller.deleteGift(gift.giftId);
                deleteGifts.Add(gift.giftId);
            }
            else
            {
                GameObject temp = Instantiate(receivedGift.gift);
                temp.transform.SetParent(receivedGift.scrollContaint.transform);
                temp.transform.localScale = new Vector3(1, 1, 1);
                GiftcontaintBase giftcontaint = temp.GetComponent<GiftcontaintBase>();
                giftcontaint.friend = gift.friendFrom;
                giftcontaint.giftID = gift.giftId;
                giftcontaint.setImg();
                giftcontaint.setName();
                if (!receivedGiftItems.ContainsKey(gift.friendFrom.Id))
                {
                    receivedGiftItems.Add(gift.friendFrom.Id, giftcontaint);
                }
            }

            // Waits about one frame per row so a long list does not stall a single frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
       
        // Deleted IDs are removed from the wrapper's list only after the loop has finished walking
        // it.
        foreach(string id in deleteGifts)
        {
             FacebookController.controller.deleteGiftFromList(id);
        }

        Debug.Log("Done receive");
        EtceteraAndroid.hideProgressDialog();
        }

    }
    public IEnumerator generateSendGiftUI()
    {
        if (FacebookController.controller.facebook.invitableFriends != null && FacebookController.controller.facebook.invitableFriends.Count == 0)
        {
            noItems.SetActive(true);
        }
        else
        {
        noItems.SetActive(false);
        EtceteraAndroid.showProgressDialog("Loading", string.Empty);
        foreach (Transform t in sendGift.scrollContaint.transform)
        {
            Destroy(t.gameObject);
        }
        sendGiftItems.Clear();
        yield return new WaitForSeconds(Time.deltaTime);
        // Counts rows built; the loop stops after the twentieth row, so at most 20 friends appear.
        int upperLimit = 0;
        foreach (Friend f in FacebookController.controller.facebook.invitableFriends)
        {
            GameObject temp = Instantiate(sendGift.gift);
            temp.transform.SetParent(sendGift.scrollContaint.transform);
            temp.transform.localScale = new Vector3(1, 1, 1);

            GiftcontaintBase gc = temp.GetComponent<GiftcontaintBase>();
            gc.friend = f;
            gc.setImg();
            gc.setName();

            // Keyed by friend ID so a later picture-download event can find this row.
            sendGiftItems.Add(f.Id, gc);
            upperLimit++;
            yield return new WaitForSeconds(Time.deltaTime);
            if (upperLimit >= 20)
            {
                break;
            }
        }
        Debug.Log("Done send");
        EtceteraAndroid.hideProgressDialog();
        }
    }
}

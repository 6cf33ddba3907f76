/*
 * Drives one gift row: it shows a friend's picture and name and handles that row's send or open
 * action. Sending passes the friend ID to the Facebook wrapper, removes the row and records the
 * request. Opening picks one of three reward labels at random and then deletes the gift request
 * through the controller.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class GiftContaint
{
    public Image img;
    public Text txtName;
    public GameObject root;
    public GameObject giftInfo;
}
public class GiftcontaintBase : MonoBehaviour {
    /// <summary>
    /// Set by GiftController before setImg and setName are called; both read it.
    /// </summary>
    [HideInInspector]
    public Friend friend;
    public string giftID;
    public GiftContaint containt;

    public void setImg()
    {
    containt.img.sprite = friend.profilePic;
    }
    public void setName()
    {
        containt.txtName.text = friend.Name;
    }

    public void onGiftOpen()
    {
        Debug.Log("OnGiftOpen");
 
        giveRandomeReward();
    }
    public void onSend()
    {
        FacebookController.controller.facebook.sendGift(friend.Id.ToString());
        // Destroy takes effect at the end of the frame, so the following line still runs with this
        // row's friend.
        Destroy(this.gameObject);
        FacebookController.controller.facebook.saveRequestSend(friend);
    }
    void giveRandomeReward()
    {
        // The integer overload excludes the upper bound, so only 0, 1 and 2 can come out, and each
        // has a case below.
        int rewards = Random.Range(0, 3);
        // Hides the row's normal content and shows the reward text in its place.
        containt.root.SetActive(false);
        containt.giftInfo.SetActive(true);
        Text info = containt.giftInfo.transform.GetComponent<Text>();
        switch (rewards)
        {
            case 0:
                info.text = "gems";
                break;
            case 1:
                info.text = "chest";
                break;
            case 2:
                info.text = "coins";
                break;
        }
        
        Debug.Log("giveRandomeReward " + info.text+"gift id to delte "+giftID);
        // The gift is deleted on the wrapper and removed from its list, so it does not come back
        // when the received tab is rebuilt.
        FacebookController.controller.deleteGift(giftID);
        FacebookController.controller.deleteGiftFromList(giftID);
    }
}

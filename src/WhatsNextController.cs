/*
 * Lets the player pick one of three next-destination options and then shows the choice. It is
 * stored in playerData.whatsNextOption, where "NONE" means nothing is picked yet; picking stores
 * it, swaps the option list for the selected view and sends an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WhatsNextController : MonoBehaviour {

	public GameObject options;
	public GameObject selectedOption;
	public Image selectedImg;
	public Text selectedImgTxt;

	public Sprite[] imgs = new Sprite[3];

	// Use this for initialization
	void OnEnable() {
		// Checked on every enable, so a stored choice reopens straight to the selected view and
		// logs the event again.
		if (meGameController.playerData.whatsNextOption.Equals("NONE")) {
			options.SetActive(true);
			selectedOption.SetActive(false);
		} else {
			setImg();
		}
	}
		
	public void onOptionSelected(string option) {
		meGameController.playerData.whatsNextOption = option;

		setImg();
	}

	private void setImg() {
		options.SetActive(false);
		selectedOption.SetActive(true);

		switch(meGameController.playerData.whatsNextOption) {
		case "CANDYLANDS":
			selectedImg.sprite = imgs[0];
			break;
		case "CRICKET LAND":
			selectedImg.sprite = imgs[1];
			break;
		case "MEGAPOLIS":
			selectedImg.sprite = imgs[2];
			break;
		}

		selectedImgTxt.text = "You have selected " + meGameController.playerData.whatsNextOption + " ask your friends to vote!";

		meAnalyticsController.instance.SetWhatsNextEvent(meGameController.playerData.whatsNextOption);
	}	

	public void closePopup() {
		Animator anim = UIControl.Instance.whatsNextPopup.transform.FindChild("Root").GetComponent<Animator>();
		anim.SetTrigger("HarvestSuccessPopupOut");
	}

}

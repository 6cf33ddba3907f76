/*
 * Accepts a non-empty name into StaticValue.userName, hides the panel, advances the tutorial and
 * logs an analytics event; an empty field leaves everything unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameSelectController : MonoBehaviour
{
	public GameObject root;

	public Button okButton;

	public InputField inputField;

	public void onOkClick()
	{
		if (this.inputField.text != string.Empty)
		{
			this.root.SetActive(false);
			StaticValue.userName = this.inputField.text;
			TutorialController.instance.onNextButton();
			meAnalyticsController.instance.setTutorialEvent("User_Name_Entered");
		}
	}
}

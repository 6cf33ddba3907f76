/*
 * Runs the rainbow timer. Start sets rainbowProfit to 2, and Update counts curTime up to maxTime
 * while showing the remaining seconds. At the end it shows the success popup with the collected
 * total, resets that total to 0 and rainbowProfit to 1, shows the rainbow button again, and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RainbowSystem : MonoBehaviour {
	public TextMesh rainbowTimerTxt;
	public TextMesh rainbowTimerTxtShadow;
	public float maxTime;
	public float curTime;
	CurrencyControl currencyControl;
	// Use this for initialization
	void Start () {
		currencyControl = FindObjectOfType<CurrencyControl> ();
		curTime = 0;
		StaticValue.rainbowProfit = 2;
	}
	
	// Update is called once per frame
	void Update () {
		if (curTime >= maxTime) {
			UIControl.Instance.rainbowSuccessPopup.SetActive (true);
			Text rCollectionTxt = UIControl.Instance.rainbowSuccessPopup.transform.FindChild ("rainbowCollectionTxt").GetComponent<Text> ();
			rCollectionTxt.text = currencyControl.myCalc(StaticValue.rainbowProfitCollected);
			StaticValue.rainbowProfitCollected = 0;
			StaticValue.rainbowProfit = 1;
			Debug.Log ("Rainbow button activate....................................");
			UIControl.Instance.rainbowButtonObj.SetActive (true);
			Destroy (gameObject);
			return;
		} else {
			curTime += Time.deltaTime;
		}
		// The +1 and the int cast round the display up. For example, maxTime 30 and curTime 0.4
		// show "30Sec".
		rainbowTimerTxt.text = "" + (int)(maxTime + 1 - curTime) + "Sec";
		rainbowTimerTxtShadow.text = "" + (int)(maxTime + 1 - curTime) + "Sec";
	}
}

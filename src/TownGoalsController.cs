/*
 * Shows three town goals: unlocked plots out of 9, unlocked city cards out of 9, and total karma
 * against 10,000,000. On each enable the rows are cleared, then each goal either ticks its check
 * mark with a full slider or animates the slider to its fraction, and an analytics event reports
 * the three values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Inspector bundle of the three goal rows; hideAll blanks their texts, hides check marks and
/// zeroes sliders.
/// </summary>
[System.Serializable]
public class GoalsData
{
    public GameObject Target1;
    public GameObject Target2;
    public GameObject Target3;

    public Text txtTarget1;
    public Text txtTarget2;
    public Text txtTarget3;

    public GameObject checkMark1;
    public GameObject checkMark2;
    public GameObject checkMark3;
    
    public Slider slTarget1;
    public Slider slTarget2;
    public Slider slTarget3;

    public void hideAll()
    {
        txtTarget1.text = string.Empty;
        txtTarget2.text = string.Empty;
        txtTarget3.text = string.Empty;

        checkMark1.SetActive(false);
        checkMark2.SetActive(false);
        checkMark3.SetActive(false);

        slTarget1.value = 0;
        slTarget2.value = 0;
        slTarget3.value = 0;
    }
}
public class TownGoalsController : MonoBehaviour {

    public GoalsData townGoals;
    
	void OnEnable () {

        Debug.Log("OnEnable" + StaticValue.unlockPlotIndex);
        Debug.Log("OnEnable" + StaticValue.cityCardIndex);
        // Clearing first makes each coroutine fill its slider from zero rather than the last shown
        // value.
        townGoals.hideAll();
        setProgress();
    }

    public string target3Text;
    public double target3value;
    public void setProgress()
    {
        int unlockPlotCount = 0;
        int unlockCityCount = 0;
        // Only the first nine cardData entries count as plots, whereas every sillOutCityCardData
        // entry is counted for cities.
        for (int i = 0; i < 9; i++)
        {
            if (!CardManager.Instance.cardData[i].cardLock)
            {
                unlockPlotCount++;
            }
        }

        for (int j = 0; j < CardManager.Instance.sillOutCityCardData.Count; j++)
        {
            if (!CardManager.Instance.sillOutCityCardData[j].isLock)
            {
                unlockCityCount++;
            }
        }

        townGoals.txtTarget1.text = unlockPlotCount + "/9";
        townGoals.txtTarget2.text = unlockCityCount + "/9";
        townGoals.txtTarget3.text = UIControl.Instance.currencyControl.myCalc(StaticValue.totalKarma);

        if (unlockPlotCount == 9)
        {
            townGoals.checkMark1.SetActive(true);
            // 100 / 100 is integer division giving 1, a full slider.
            townGoals.slTarget1.value = 100 / 100;
        }
        else
        {
			StartCoroutine (setProgressBarValues (townGoals.slTarget1, unlockPlotCount / 9f, townGoals.Target1));
        }
        if (unlockCityCount >= 9)
        {

            townGoals.checkMark2.SetActive(true);
            townGoals.slTarget2.value = 100 / 100;
        }
        else
        {
			StartCoroutine (setProgressBarValues (townGoals.slTarget2, unlockCityCount / 9f, townGoals.Target2));
        }

        if (StaticValue.totalKarma >= 10000000)
        {
            townGoals.checkMark3.SetActive(true);
            townGoals.slTarget3.value = 100 / 100;
        }
        else
        {
			StartCoroutine (setProgressBarValues (townGoals.slTarget3, StaticValue.totalKarma / 10000000, townGoals.Target3));
        }

		meAnalyticsController.instance.setTownBtnClickEvent(unlockPlotCount.ToString(),unlockCityCount.ToString(),StaticValue.totalKarma.ToString());
    }


	/// <summary>
	/// Waits 0.4 s, raises the slider in 0.01 steps until it reaches value, then pulses objScale to
	/// 1.1, 1.05 and back to 1. With 4 of 9 plots value is about 0.444 and the loop stops near
	/// 0.45; each step waits at least one frame.
	/// </summary>
	IEnumerator setProgressBarValues(Slider s1 ,double value, GameObject objScale){
		Debug.Log ("setProgressBarValues");
		yield return new WaitForSeconds(0.4f);

		while (s1.value < value) {
			s1.value += 0.01f;
			yield return new WaitForSeconds(0.002f);
		}

		yield return new WaitForSeconds(0.04f);
		objScale.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		yield return new WaitForSeconds(0.04f);
		objScale.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
		yield return new WaitForSeconds(0.04f);
		objScale.transform.localScale = new Vector3(1f, 1f, 1f);
		
		yield return null;
	}

}

/*
 * Serializable tutorial board with an info message and a progress slider. show and hide do nothing
 * during phase 1 of the plant10Seeds tutorial, and the progress methods write the slider value and
 * its text.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TutorialTarget
{
	public GameObject root;
	public Text tInfo;
	public Text tTarget;
	public Slider sProgress;

	public void hide()
	{
		if (TutorialController.instance.currentTutorial == tutorial.plant10Seeds && TutorialController.instance.iTutoPhase == 1)
		{
			return;
		}

		if (root.activeSelf)
			root.SetActive (false);
		tTarget.text = string.Empty;
		sProgress.value = 0f;
	}

	public void show(string msg)
	{
		if (TutorialController.instance.currentTutorial == tutorial.plant10Seeds && TutorialController.instance.iTutoPhase == 1)
		{
			return;
		}

		// A board that is already visible replays its in-animation instead of being activated
		// again.
		if(this.root.activeSelf){
			Animator root_anim = this.root.GetComponent<Animator>();
			root_anim.SetTrigger("TargetInAnim");
		} else {
			this.root.SetActive(true);
		}
		AudioManager.Instance.PlayTutorialBoardAudio ();
		this.tInfo.text = msg;
	}

	public void setProgress()
	{
		// This overload keeps the slider's current maxValue, which must have been set earlier, for
		// example by setProgress(maxVal, currentVal).
		tTarget.text = (int)StaticValue.totalCoins + "/" + sProgress.maxValue;
		sProgress.value = (float)StaticValue.totalCoins;
	}

	public void setProgress(int maxVal, int currentVal)
	{
		tTarget.text = currentVal + "/" + maxVal;
		sProgress.maxValue = maxVal;
		sProgress.value = currentVal;
	}

	public void setProgress(int currentVal)
	{
		sProgress.value = currentVal;
	}

	public void updateProgress()
	{
		sProgress.value = sProgress.value + 1;
		// The text's denominator is fixed at 5, whatever the slider's maxValue is.
		tTarget.text = sProgress.value + "/" + 5;
	}
}

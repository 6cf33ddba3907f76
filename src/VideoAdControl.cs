/*
 * Counts maxTime seconds while enabled, filling the bar and showing whole seconds left, then swaps
 * the bar for the close button; OnDisable rewinds so the next enable starts over.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoAdControl : MonoBehaviour
{
	public GameObject closeButton;

	public GameObject progressBar;

	public Image progressBarImage;

	public Text progressBarCnt;

	public float curTime;

	public float maxTime = 10f;

	private void OnEnable()
	{
		this.progressBarImage.fillAmount = 0f;
		this.closeButton.SetActive(false);
	}

	private void OnDisable()
	{
		this.curTime = 0f;
		this.progressBar.SetActive(true);
		this.closeButton.SetActive(false);
	}

	private void Update()
	{
		if (this.curTime >= this.maxTime)
		{
			this.closeButton.SetActive(true);
			this.progressBar.SetActive(false);
			return;
		}
		this.curTime += Time.deltaTime;
		this.progressBarImage.fillAmount = this.curTime / this.maxTime;
		// With maxTime 10 and curTime 2.3, this shows (int)8.7 = 8.
		this.progressBarCnt.text = string.Empty + (int)(this.maxTime + 1f - this.curTime);
	}
}

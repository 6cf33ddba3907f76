/*
 * Counts StaticValue.harvestRemainTime down by frame time and formats the value from before the
 * decrement as HH:MM:SS; 3725 seconds shows as 01:02:05. At zero or below it sets
 * StaticValue.isHarvestActive and destroys its own GameObject.
 */
using System;
using UnityEngine;

public class HarvestTimeControl : MonoBehaviour
{
	public TextMesh harvestTimerTxt;

	public string harvestRemainTimeStr;

	private void Start()
	{
	}

	private void Update()
	{
		float hours = StaticValue.harvestRemainTime / 3600f;
		float minutes = StaticValue.harvestRemainTime % 3600f / 60f;
		float seconds = StaticValue.harvestRemainTime % 3600f % 60f;
		StaticValue.harvestRemainTime -= Time.deltaTime;
		this.harvestRemainTimeStr = string.Empty + ((int)hours).ToString("00") + ":" + ((int)minutes).ToString("00") + ":" + ((int)seconds).ToString("00");
		if (StaticValue.harvestRemainTime <= 0f)
		{
			StaticValue.isHarvestActive = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			StaticValue.isHarvestActive = false;
		}
	}
}

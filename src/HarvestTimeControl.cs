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
		float num = StaticValue.harvestRemainTime / 3600f;
		float num2 = StaticValue.harvestRemainTime % 3600f / 60f;
		float num3 = StaticValue.harvestRemainTime % 3600f % 60f;
		StaticValue.harvestRemainTime -= Time.deltaTime;
		this.harvestRemainTimeStr = string.Empty + ((int)num).ToString("00") + ":" + ((int)num2).ToString("00") + ":" + ((int)num3).ToString("00");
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

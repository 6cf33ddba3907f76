/*
 * Each frame sums every plot's TileManager.karma into myKarma and shows the button, its image and
 * its label only when the sum reaches 100. Below that, the components are disabled rather than the
 * GameObject, so Update keeps running and can show them again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class harvestButtonCheck : MonoBehaviour
{
	public GameManager gameManager;

	public double myKarma;

	public Text buttonTxt;

	private void Awake()
	{
		this.gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
	}

	private void Update()
	{
		double plotsKarma = 0.0;
		for (int i = 0; i < this.gameManager.PlotList.Count; i++)
		{
			TileManager tileManager = this.gameManager.PlotList[i].GetComponent<TileManager>();
			plotsKarma += tileManager.karma;
		}
		this.myKarma = plotsKarma;
		if (plotsKarma < 100.0)
		{
			base.GetComponent<Button>().enabled = false;
			base.GetComponent<Image>().enabled = false;
			this.buttonTxt.enabled = false;
		}
		else
		{
			this.ActiveHarvestButton();
		}
	}

	public void ActiveHarvestButton()
	{
		base.GetComponent<Button>().enabled = true;
		base.GetComponent<Image>().enabled = true;
		this.buttonTxt.enabled = true;
	}
}

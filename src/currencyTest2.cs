/*
 * Each frame Update grows two decimal counters by mulitplier, shows one raw and formats the other
 * with the banded suffix scheme of currencyTest.myCalc, scaling both down when they grow long.
 * Start only logs the difference of two large doubles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class currencyTest2 : MonoBehaviour
{

	public Text number1Txt;
	public Text number2Txt;
	public Text outputTxt1;
	public Text outputTxt2;
	public Text cost1Txt;
	public Text cost2Txt;
	public decimal increamentNumber = 1;
	public List<string> postFix = new List<string> ();

	public double val = 1;

	public float mulitplier;

	public CurruncyManager cm;

	public decimal tempNumber;
	public decimal tempIncrementer;

	public decimal iNumber; //incrementer
	public double storeVal;
	public string tempCurrency;

	public decimal cMultiplier;
	public decimal tempVal;

	// Use this for initialization
	void Start ()
	{
		double a = 1.2345678912345679e+26;
		double b = 1.234567891234568e+22;
		Debug.Log (a + " <--> " + b + " = " + (a - b));
	}

	// Update is called once per frame
	void Update ()
	{
		increamentNumber = increamentNumber + (decimal)(1 * mulitplier);
		iNumber = iNumber + (decimal)(1 * mulitplier);
		number1Txt.text = string.Empty + iNumber;
		number2Txt.text = myCalc (increamentNumber);

		// At 28 characters, near the decimal limit, both counters are divided by 10^14 and
		// rounded, so a 28-digit value becomes 14 digits; cMultiplier is halved.
		if (increamentNumber.ToString().Length >= 28) {
			cMultiplier = cMultiplier / 2;
			increamentNumber = Math.Round(increamentNumber / 100000000000000);
			iNumber = Math.Round(iNumber / 100000000000000);
			Debug.Log("new number : " + increamentNumber);


		}
		
	}



	public string myCalc (decimal myNumber)
	{
		decimal a = 0, b = 0;

		tempNumber = 9;
		tempIncrementer = 9;
		tempIncrementer *= 10;
		tempNumber += tempIncrementer;
		// Each pass appends a 9 to the bound, so band i covers values rounding to i+3 digits; band
		// 0 is below 999.5 and never matches, keeping postFix[i - 1] in range.
		a = Math.Round (tempNumber) + 0.5M;

		if (myNumber < 999.5M) {
			tempCurrency = string.Empty + Math.Round (myNumber);
		} else {
			for (int i = 0; i < 26; i++) {
				
				tempIncrementer = tempIncrementer * 10;
				tempNumber += tempIncrementer;
				b = Math.Round (tempNumber) + 0.5M;

				if (myNumber >= a && myNumber < b) {
					cost1Txt.text = string.Empty + a;
					cost2Txt.text = string.Empty + b;
					// A suffix change from the band below gives one leading digit and two
					// decimals, otherwise two leading digits and one decimal.
					if (postFix [i] != postFix [i - 1]) {
						tempCurrency = string.Empty + Math.Round (myNumber);
						string getNumber = tempCurrency.Remove (1, tempCurrency.Length - 1);
						string inr = tempCurrency.Substring (1, 2);

						tempCurrency = getNumber + "." + inr + postFix [i];
					} else {
						tempCurrency = string.Empty + Math.Round (myNumber);
						string getNumber = tempCurrency.Remove (2, tempCurrency.Length - 2);
						string inr = tempCurrency.Substring (2, 1);

						tempCurrency = getNumber + "." + inr + postFix [i];
					}

					storeVal = (double)myNumber;

				}
				a = b;
			}
		}

		return tempCurrency;

	}

}

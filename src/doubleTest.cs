/*
 * Lowers a double counter from about 1.7e42 by mulitplier each frame, showing it raw, through
 * myCalc and as its digit count. myCalc picks the postFix entry by digit count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class doubleTest : MonoBehaviour
{

	public Text increamentNumberTxt;
	public Text outputTxt;
	public Text outputTxt1;
	public Text outputTxt2;
	public Text cost1Txt;
	public Text cost2Txt;
	public double increamentNumber = 1;
	public List<string> postFix = new List<string> ();

	public double val = 1;

	public float mulitplier;

	public CurruncyManager cm;

	public double tempNumber;
	public double tempIncrementer;

	public double iNumber; //incrementer
	public double storeVal;
	public string tempCurrency;

	// Use this for initialization
	void Start ()
	{
		increamentNumber = 1.73621776271711e+42;
		iNumber = increamentNumber;

	}

	// Update is called once per frame
	void Update ()
	{


		increamentNumber = increamentNumber - 1 * mulitplier;
		iNumber = iNumber - 1 * mulitplier;
		increamentNumberTxt.text = string.Empty + iNumber;
		outputTxt.text = myCalc (increamentNumber);
		outputTxt1.text = string.Empty + Length (increamentNumber);

	}

	public string myCalc (double myNumber) {

		tempCurrency = string.Empty + myNumber + postFix [Length (myNumber)];

		string tempString = string.Empty + myNumber;

		if (tempString.Length > 3) {

			string newNumber = null;
			string combineNum = null;
			// Above 15 digits the default double string is in exponent form, such as
			// 1.73621776271711E+42, so four characters are taken and the point at index 1 dropped,
			// giving 173.
			if (Length (myNumber) > 15) {
				newNumber = tempString.Substring (0, 4);
				newNumber = newNumber.Remove (1, 1);
			} else {
				newNumber = tempString.Substring (0, 3);
			}

			// The point goes after one digit for an even digit count and two for odd: 1234 gives
			// 1.23, 12345 gives 12.3.
			if (Length (myNumber) % 2 == 0)
				combineNum = newNumber.Insert (1, ".");
			else
				combineNum = newNumber.Insert (2, ".");
			
			outputTxt2.text = combineNum + postFix [Length (myNumber)];
		} else {
			outputTxt2.text = tempString + postFix [Length (myNumber)];
		}

		return tempCurrency;

	}


	/// <summary>
	/// Counts integer digits by dividing by 10 until below 1: 12345 takes four divisions to reach
	/// 1.2345, giving 5.
	/// </summary>
	public static int Length (double number)
	{
		number = Math.Abs (number); // avoid -1 for negative numbers.
		int numDigits = 1; // even zero needs one decimal place ;
		while ((number /= 10d) >= 1)
			numDigits++;
		return numDigits;
	}
}

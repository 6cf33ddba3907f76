/*
 * Scales a decimal down by powers of 1000 and picks the matching suffix, K, M, B, T, then doubled
 * letters; results stay in locals.
 */
using UnityEngine;
using UnityEngine.UI;

public class currencyTest3 : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void myCalc (decimal number) {

		decimal originalNumber = number;
		string[] suffix = { "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz" };
		bool isBigNumber = false;
		decimal mines = 1000;
		int postfixIndex = -1;
		bool isMetric = true;

		string suffixUsed;

		if( number >= mines )
		{
			isBigNumber = true;

			// E.g. 1,500,000 raises mines to 1e9 with index 1, giving 1.5 and M.
			while( number >= mines )
			{
				mines *= 1000;
				postfixIndex++;
			}

			number /=  (mines / 1000);
			suffixUsed = suffix[postfixIndex];
		}			
		else
		{
			suffixUsed = string.Empty;

		}			
	}

}

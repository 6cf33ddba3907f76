/*
 * Formats a double as a short money label and writes it into a UI Text every frame. Update reads
 * the public cost field and passes it to CurrencyChange. CurrencyChange picks a band by magnitude,
 * rounds the value to a whole number, and cuts the digit string into a leading part, a dot, a
 * fraction and a suffix. The result is also stored in tempCurrency, which keeps its value between
 * calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurruncyManager : MonoBehaviour
{
    /// <summary>
    /// Value shown on screen; Update reads it each frame, so changing it from the Inspector or
    /// other code updates the label on the next frame.
    /// </summary>
    public double cost;
    public Text currencyTest;
    /// <summary>
    /// Holds the last formatted label and is what CurrencyChange returns, so a cost that matches no
    /// band gets whatever this held before.
    /// </summary>
    public String tempCurrency;
    public int start=0;
    public int end = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With no Text assigned the frame is skipped instead of throwing on the text assignment.
        if(currencyTest == null)
        {
            return;
        }
        currencyTest.text = CurrencyChange(cost);
    }


    /// <summary>
    /// Each band runs from one .5 boundary to the next, so it matches exactly the values whose
    /// Math.Round result has a given digit count. For example, 9999.4 rounds to 9999 and stays in
    /// the four-digit band, while 9999.5 rounds half-to-even to 10000 and falls into the five-digit
    /// band. The suffix changes every two digit counts, and digits after the dot are cut off, not
    /// rounded.
    /// </summary>
    public String CurrencyChange(double cost)
    {
        // Anything under 999.5, negative values included, is shown as the plain rounded whole
        // number, e.g. 42.6 gives 43.
        if (cost < 999.5)
        {
            tempCurrency = String.Empty + Math.Round(cost);
        }
        else if (cost >= 999.5 && (cost < 9999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            // Remove keeps only the first character and Substring takes the next two, so 1234.7
            // rounds to 1235 and becomes 1.23Th.
            String splitRemove = costString.Remove(1, costString.Length - 1);
            String splitRemain = costString.Substring(1, 2);
            tempCurrency = splitRemove + "." + splitRemain + "Th";
            Debug.Log("1 thousand");
        }
        else if (cost >= 9999.5 && (cost < 99999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            // Here two leading digits are kept plus one more, so 45678 becomes 45.6Th. This split
            // (one-digit lead with two decimals, two-digit lead with one decimal) repeats for
            // every suffix below.
            String splitRemove = costString.Remove(2, costString.Length - 2);
            String splitRemain = costString.Substring(2, 1);
            tempCurrency = splitRemove + "." + splitRemain + "Th";
            Debug.Log("10 thousand");
        }
        else if (cost >= 99999.5 && (cost < 999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            // Six digits: 123456 becomes 1.23lc.
            String splitRemove = costString.Remove(1, costString.Length - 1);
            String splitRemain = costString.Substring(1, 2);
            tempCurrency = splitRemove + "." + splitRemain + "lc";
            Debug.Log("1 lac");
        }
        else if (cost >= 999999.5 && (cost < 9999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(2, costString.Length - 2);
            String splitRemain = costString.Substring(2, 1);
            tempCurrency = splitRemove + "." + splitRemain + "lc";
            Debug.Log("10 lac");
        }
        else if (cost >= 9999999.5 && (cost < 99999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(1, costString.Length - 1);
            String splitRemain = costString.Substring(1, 2);
            tempCurrency = splitRemove + "." + splitRemain + "cr";
            Debug.Log("1 cr");
        }
        else if (cost >= 99999999.5 && (cost < 999999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(2, costString.Length - 2);
            String splitRemain = costString.Substring(2, 1);
            tempCurrency = splitRemove + "." + splitRemain + "cr";
            Debug.Log("10 cr");
        }
        else if (cost >= 999999999.5 && (cost < 9999999999.5))
        {
            // Same cuts, now without logging; 1234567890 becomes 1.23a.
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(1, costString.Length - 1);
            String splitRemain = costString.Substring(1, 2);
            tempCurrency = splitRemove + "." + splitRemain + "a";
        }
        else if (cost >= 9999999999.5 && (cost < 99999999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(2, costString.Length - 2);
            String splitRemain = costString.Substring(2, 1);
            tempCurrency = splitRemove + "." + splitRemain + "a";
        }
        else if (cost >= 99999999999.5 && (cost < 999999999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(1, costString.Length - 1);
            String splitRemain = costString.Substring(1, 2);
            tempCurrency = splitRemove + "." + splitRemain + "b";
        }
        else if (cost >= 999999999999.5 && (cost < 9999999999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(2, costString.Length - 2);
            String splitRemain = costString.Substring(2, 1);
            tempCurrency = splitRemove + "." + splitRemain + "b";
        }
        else if (cost >= 9999999999999.5 && (cost < 99999999999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(1, costString.Length - 1);
            String splitRemain = costString.Substring(1, 2);
            tempCurrency = splitRemove + "." + splitRemain + "c";
        }
        else if (cost >= 99999999999999.5 && (cost < 999999999999999.5))
        {
            String costString = String.Empty + Math.Round(cost);
            String splitRemove = costString.Remove(2, costString.Length - 2);
            String splitRemain = costString.Substring(2, 1);
            tempCurrency = splitRemove + "." + splitRemain + "c";
        }

        // Values at or above 999999999999999.5, and NaN, match no branch, so the label left by the
        // previous call is returned.
        return tempCurrency;
    }
}

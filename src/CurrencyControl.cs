/*
 * Turns a double into a short display string: a few leading digits with a suffix from postFix,
 * chosen by the number's digit count from Length. Values under 999.99 are only rounded. Larger
 * ones are cut from their default string form, which may be plain digits or a mantissa with an
 * exponent, before any 'E' is stripped. Length counts integer digits by repeated division by ten,
 * and RemoveE strips 'E' and '+' from a string.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrencyControl : MonoBehaviour
{
    public string tempCurrency;

    public List<string> postFix = new List<string>();

    public string myCalc(double myNumber)
    {
        // postFix is indexed here before any branch, so it needs an entry for every digit count
        // myCalc can receive.
        tempCurrency = "" + myNumber + postFix[Length(myNumber)];

        string _oldNumberString = "" + myNumber;

        if (myNumber < 999.99)
        {
            // This branch returns the rounded number with no suffix.
            _oldNumberString = "" + System.Math.Round(myNumber);
        }
        else if (_oldNumberString.Length > 3)

        {
            string digits = null;
            string shortNumber = null;

            // For a string such as "1.23E+20", the first four characters "1.23" lose the point and
            // become "123".
            if (Length(myNumber) > 15)
            {
                digits = _oldNumberString.Substring(0, 4);
                digits = digits.Remove(1, 1);
            }
            else
            {
                digits = _oldNumberString.Substring(0, 3);
            }
            // An even digit count puts the point after the first digit and an odd count after the
            // second. 123456 (6 digits) gives "1.23", and 12345 (5 digits) gives "12.3", each
            // followed by its postFix entry.
            if (Length(myNumber) % 2 == 0)
            {
                if (_oldNumberString.Substring(1, 1) == ".")
                {
                    shortNumber = digits.Insert(1, ".");


                }
                else if(Length(myNumber)<15)
                {
                    shortNumber = digits.Substring(0, 2);
                    shortNumber = digits.Insert(1, ".");

                }
                else
                {
                    shortNumber = digits.Replace("+", ".");
                    shortNumber = shortNumber.Replace("1", "0");
                }

            }
            else
            {
                if (_oldNumberString.Substring(1, 1) == ".")
                {
                    if (_oldNumberString.Substring(3, 1) == "E")
                    {
                        shortNumber = digits.Substring(0, 2);
                    }
                    else
                    {
                        shortNumber = digits.Insert(2, ".");
                    }
                }
                else
                {
                    if (Length(myNumber) > 15)
                    {
                        shortNumber = digits.Substring(0, 2);
                        shortNumber = shortNumber.Replace("+", "0");
                    }
                    else
                    {
                        shortNumber = digits.Insert(2, ".");
                    }
                }
            }

            _oldNumberString = shortNumber + postFix[Length(myNumber)];
        }
        else
        {
            _oldNumberString = "" + System.Math.Abs(myNumber) + postFix[Length(myNumber)];
        }

        string _tempString = _oldNumberString;
        // Only the 'E' is removed; any exponent characters that follow stay in the result.
        int _eIndex = _oldNumberString.IndexOf('E');
        if (_eIndex != -1)
        {
            _tempString = _oldNumberString.Remove(_eIndex, 1);
        }



        _oldNumberString = _tempString;

        return _oldNumberString;
    }

    /// <summary>
    /// Counts the digits of the integer part of the absolute value: 999 gives 3, 1000 gives 4, and
    /// anything below 10, including 0 and fractions, gives 1.
    /// </summary>
    public static int Length(double number)
    {
        number = System.Math.Abs(number);
        int length = 1;

        while ((number = number / 10) >= 1)
        {
            length++;
        }

        return length;
    }

    public static string RemoveE(string input)
    {
        string _newStr = input.Replace("E", string.Empty);
        _newStr = _newStr.Replace("+", string.Empty);
        return _newStr;
    }
}

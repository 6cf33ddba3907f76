/*
 * Once at startup, logs prefixVal times baseVal raised to powVal, both raw and after passing it
 * through CurrencyControl.myCalc, so the two can be compared.
 */
using UnityEngine;

public class bugTestCurrency : MonoBehaviour
{
    public double prefixVal;
    public double baseVal;
    public double powVal;

    CurrencyControl currencyControl;
    // Start is called before the first frame update
    void Start()
    {
        currencyControl = FindObjectOfType<CurrencyControl>();
        Debug.Log("My Org Values : " + (prefixVal * System.Math.Pow(baseVal, powVal)));
        Debug.Log("My Values : " + (currencyControl.myCalc(prefixVal * System.Math.Pow(baseVal, powVal))));
    }
}

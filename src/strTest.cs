/*
 * Logs myVal beside its CurrencyControl.myCalc formatting once at start and again on every
 * left-click. The CurrencyControl is looked up in Start, which runs before the first Update that
 * could call convert.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class strTest : MonoBehaviour {

    public CurrencyControl cc;

    public double myVal;
    // Use this for initialization
    void Start () {
		cc = FindObjectOfType<CurrencyControl>();
        double v = myVal;
        Debug.Log(" normal : " + v);
        Debug.Log("conver : " + cc.myCalc(v));
    }

    // Update is called once per frame
    void Update ()
    {
        if(Input.GetMouseButtonDown(0))
        {
            convert();
        }
    }

    void convert()
    {
        double v = myVal;
        Debug.Log(" normal : " + v);
        Debug.Log("conver : " + cc.myCalc(v));
    }
}

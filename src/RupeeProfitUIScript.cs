/*
 * Holds references to two button objects. Enabling it does nothing else.
 */
using UnityEngine;

public class RupeeProfitUIScript : MonoBehaviour {

    public GameObject rupeeProfitCollectButtonObj;
    public GameObject rupeeProfitAwsomeButtonObj;

    void OnEnable()
    {
    }

}

using UnityEngine;

public class DailyBonusControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (System.DateTime.Now.Hour >= 12 && StaticValue.isDailyBonusCollected == false)
        {
            Debug.Log("activate daily chest...");
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class CommonPopupScript : MonoBehaviour
{

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}

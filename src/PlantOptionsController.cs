/*
 * Holds two assignable option sprites and exposes two parameterless public plant methods.
 */
using UnityEngine;

public class PlantOptionsController : MonoBehaviour {

    public Sprite option1Sprite;
    public Sprite option2Sprite;

	void Start ()
    {
	
	}

    public void plantFirstOption()
    {

    }

    public void plantSecondOption()
    {

    }

}

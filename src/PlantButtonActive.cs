/*
 * Small hooks for a plant button that hide its parent object, clear UIControl's isPlantActive and
 * play the tile's unlock animation when one exists. isActivePlant returns to true whenever the
 * component is disabled or ActivePlant is called.
 */
using UnityEngine;


public class PlantButtonActive : MonoBehaviour
{

	public TileManager tm;
	public bool isActivePlant = true;

	void OnDisable(){
		isActivePlant = true;
	}


	public bool ActivePlant ()
	{
		isActivePlant = true;
		return isActivePlant;
	}


	public void DisablePlantButton ()
	{
		transform.parent.gameObject.SetActive (false);

	}


	public void EnablePlantButton ()
	{
		UIControl.Instance.isPlantActive = false;
	}

	public void AppearPlant(){
		if (tm.plotAnimControl != null)
			tm.plotAnimControl.UnlockAnimation ();
	}



}

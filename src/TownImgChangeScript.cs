/*
 * On enable in town mode, replaces the UI Image's sprite with townSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownImgChangeScript : MonoBehaviour {

	public Image imgToReplace;
	public Sprite townSprite;

	void OnEnable () {
		if (StaticValue.isTownActiveBool) {

			imgToReplace.sprite = townSprite;
		}
		
	
	}
	

}

/*
 * On enable in town mode, sets the SpriteRenderer's sprite to townSprite; otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownPermentprofitBoardImgChange : MonoBehaviour {

	public SpriteRenderer imgToReplace;
	public Sprite townSprite;

	void OnEnable () {
		if (StaticValue.isTownActiveBool) {
			
			imgToReplace.sprite = townSprite;
		}
		
	}
	

}

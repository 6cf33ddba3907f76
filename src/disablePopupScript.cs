/*
 * Deactivates this object's parent, closing the popup that contains it.
 */
using UnityEngine;

public class disablePopupScript : MonoBehaviour {

	public void HidePopup(){
		transform.parent.gameObject.SetActive (false);
	}
}

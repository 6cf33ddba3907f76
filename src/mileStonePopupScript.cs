/*
 * Exposes the TextMesh that shows a milestone popup's info text.
 */
using UnityEngine;

public class mileStonePopupScript : MonoBehaviour {

	public TextMesh infoTxt;

}

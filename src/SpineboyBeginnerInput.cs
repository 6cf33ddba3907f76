/*
 * Each frame forwards the horizontal axis to the model's move call, calls shoot while the attack
 * button is held and jump once per press. OnValidate fills an empty model reference from the same
 * object.
 */
using UnityEngine;

public class SpineboyBeginnerInput : MonoBehaviour {

	public SpineboyBeginnerModel model;

	public string horizontalAxis = "Horizontal";
	public string attackButton = "Fire1";
	public string jumpButton = "Jump";

	void OnValidate () {
		if (model == null)
			model = GetComponent<SpineboyBeginnerModel>();
	}

	void Update () {
		if (model == null)
			return;

		float x = Input.GetAxisRaw(horizontalAxis);
		model.TryMove(x);

		if (Input.GetButton(attackButton)) {
			model.TryShoot();
		}

		if (Input.GetButtonDown(jumpButton)) {
			model.TryJump();
		}
	}
}

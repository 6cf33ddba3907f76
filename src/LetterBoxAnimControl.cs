/*
 * Makes a Spine letterbox behave like a button. A press on its 2D collider plays the sound and the
 * tap animation, and a release over the same collider opens the letterbox popup. When TapAnim
 * completes, the skeleton goes back to the looping idle. Input is ignored while UI is active, a
 * harvest is ready or plant mode is on.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


public class LetterBoxAnimControl : MonoBehaviour
{

	public SkeletonAnimation letterboxAnim;
	[Spine.Unity.SpineAnimation] public string idleLetterBox = string.Empty;
	[Spine.Unity.SpineAnimation] public string tapLetterBox = string.Empty;
	private bool isTapEnd = false;
	public AudioSource letterBoxAudio;
	GameManager gameManager;
	Transform checkObj;

	void Start ()
	{
		gameManager = FindObjectOfType<GameManager> ();
		letterboxAnim.state.Complete += State_Complete;
		letterboxAnim.state.SetAnimation (0, idleLetterBox, true);

	}

	void Update ()
	{

		if (StaticValue.isUiActive || gameManager.isReadyToHarvest)
			return;

		if (UIControl.Instance.isPlantModeActive)
			return;
		
		if (Input.GetMouseButtonDown (0)) {
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D hitInfo = Physics2D.GetRayIntersection (ray, Mathf.Infinity);
			if (hitInfo.collider != null && hitInfo.collider.gameObject == this.gameObject) {
				
				// Remembered on press so that a release elsewhere does not open the popup. Any
				// release clears it.
				checkObj=hitInfo.collider.gameObject.transform;
				Debug.Log ("lettor box...");
				AudioManager.Instance.PlayButtonAudio ();
				LetterBoxTapAnimation ();
			}
		}
		// Checked in the same frame as the press, so a press and release that land in one frame
		// still open the popup.
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D hitInfo = Physics2D.GetRayIntersection (ray, Mathf.Infinity);

			if (checkObj==null) {
				
				return;
			}
			if (hitInfo.collider != null && hitInfo.collider.gameObject == checkObj.gameObject) {
				
				UIControl.Instance.letterboxPopup.SetActive (true);

			}
			checkObj=null;

		}


	}

	public void LetterBoxTapAnimation ()
	{
		letterboxAnim.state.SetAnimation (0, tapLetterBox, false);
	}



	public void State_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Compares against the literal name TapAnim, so tapLetterBox must name that animation for
		// idle to resume.
		if (state.GetCurrent (trackIndex).Animation.Name == "TapAnim") {
			Debug.Log ("animaton complete...");
			letterboxAnim.state.SetAnimation (0, idleLetterBox, true);
		}
	}

}

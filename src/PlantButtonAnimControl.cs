/*
 * Turns a Spine plough sprite into a press-and-release button that calls UIControl.PlantingButton.
 * A press on its 2D collider plays the tap animation and sound and records the object; the release
 * must land on the same collider. Input is skipped during the harvest tutorial, during the two
 * coin-collect tutorials and while UI is active.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


public class PlantButtonAnimControl : MonoBehaviour
{

	public SkeletonAnimation ploughAnim;
	[Spine.Unity.SpineAnimation] public string tapAnim = string.Empty;
	private bool isTapEnd = false;
	public AudioSource ploughButtonAudio;
	GameObject checkObj;

	void Start ()
	{
		ploughAnim.state.Complete += State_Complete;
	}

	void Update ()
	{
		// While any of these checks returns early, releases are not read either. A press recorded
		// before the block therefore keeps checkObj set until the next release that does get
		// processed.
		if (TutorialController.instance.bIsHarvetTutorial)
			return;
		
		if (TutorialController.instance.currentTutorial == tutorial.collect15Conins || TutorialController.instance.currentTutorial == tutorial.collect30Conins) {
			return;
		}

		if (StaticValue.isUiActive)
			return;

		if (Input.GetMouseButtonDown (0)) {

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D hitInfo = Physics2D.GetRayIntersection (ray, Mathf.Infinity);
			if (hitInfo.collider != null && hitInfo.collider.gameObject == this.gameObject) {
				// Both press and release must hit this button before PlantingButton runs; any
				// release clears checkObj.
				checkObj=this.gameObject;
				PloughButtonTapAnimation ();
				AudioManager.Instance.PlayButtonAudio ();
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D hitInfo = Physics2D.GetRayIntersection (ray, Mathf.Infinity);

			if (checkObj==null) {

				return;
			}
			if (hitInfo.collider != null && hitInfo.collider.gameObject == checkObj) {

				UIControl.Instance.PlantingButton ();
			}
			checkObj = null;
		}
	}

	public void PloughButtonTapAnimation ()
	{
		// Plays once on track 0, replacing whatever animation is there.
		ploughAnim.state.SetAnimation (0, tapAnim, false);
	}



	public void State_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (state.GetCurrent (trackIndex).Animation.Name == "TapAnim") {
			
		}
	}


}

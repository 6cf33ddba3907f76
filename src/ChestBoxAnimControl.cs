/*
 * Drives a Spine chest sprite that loops its idle animation from Start. A click that raycasts onto
 * the chest's own 2D collider plays the button sound and restarts idle. If at least three cards
 * are unlocked, the same click also opens the chest menu. Clicks are ignored while UI is active, a
 * harvest is ready or plant mode is on.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;


public class ChestBoxAnimControl : MonoBehaviour
{

	public SkeletonAnimation chestboxAnim;
	[Spine.Unity.SpineAnimation] public string activeChestBox = string.Empty;
	[Spine.Unity.SpineAnimation] public string openChestBox = string.Empty;
	[Spine.Unity.SpineAnimation] public string closeChestBox = string.Empty;
	[Spine.Unity.SpineAnimation] public string idleChestBox = string.Empty;
	private bool isTapEnd = false;
	public ChestManager chestManager;
	public List<int> chestList=new List<int>();
	public GameManager gameManager;
	public TextMesh chestCountTxt;
	public GameObject chestVideoIcon;

	void Start ()
	{

		gameManager = FindObjectOfType<GameManager> ();
		chestboxAnim.state.Complete += State_Complete;
		ChestBoxIdleAnimation ();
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
				// With fewer than three unlocked cards, a tap still plays the sound and the idle
				// animation but opens nothing.
				if (StaticValue.unlockCards >= 3)
					UIControl.Instance.chestMainPopup.SetActive (true);
				
				AudioManager.Instance.PlayButtonAudio ();
				ChestBoxIdleAnimation ();
			}
		}
	}


	public void ChestBoxIdleAnimation ()
	{
		// Each SetAnimation call replaces whatever is playing on track 0. Idle and active loop;
		// open and close play once.
		chestboxAnim.state.SetAnimation (0, idleChestBox, true);
	}

	public void ChestBoxCloseAnimation ()
	{
		chestboxAnim.state.SetAnimation (0, closeChestBox, false);
	}

	public void ChestBoxOpenAnimation ()
	{
		chestboxAnim.state.SetAnimation (0, openChestBox, false);
	}

	public void ChestBoxActiveAnimation ()
	{
		chestboxAnim.state.SetAnimation (0, activeChestBox, true);
	}


	public void State_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (state.GetCurrent (trackIndex).Animation.Name == "TapAnim") {
			Debug.Log ("animaton complete...");
		}

		if (state.GetCurrent (trackIndex).Animation.Name == "OpenAnim") {

		}
	}

}

using UnityEngine;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

/// <summary>
/// The train, the sell button. Once the last plot is sold it fills up and the sell's result
/// (harvestSuccessPopup) shows; after that popup's OK it leaves and the game starts again.
/// </summary>
public class TrainAnimControl : MonoBehaviour
{
	public SkeletonAnimation trainAnim;
	[Spine.Unity.SpineAnimation] public string idleTrain = "IdleAnim";
	[Spine.Unity.SpineAnimation] public string tapTrain = "TapAnim";
	[Spine.Unity.SpineAnimation] public string fillTrain = "FillAnim";
	[Spine.Unity.SpineAnimation] public string outTrain = "OutAnim";
	public GameObject trainSmokeEff;

	void Start ()
	{
		InitializeTrainAnim ();
	}

	// Also called after the town's train skeleton is set, which makes a new animation state.
	public void InitializeTrainAnim ()
	{
		trainAnim.state.Complete -= State_Complete;
		trainAnim.state.Complete += State_Complete;
		trainAnim.state.SetAnimation (0, idleTrain, true);
	}

	public void TrainTap ()
	{
		trainAnim.state.SetAnimation (0, tapTrain, false);
	}

	public void TrainFillAnim ()
	{
		trainAnim.state.SetAnimation (0, fillTrain, false);
	}

	public void TrainOutEvent ()
	{
		AudioManager.Instance.PlayTrainVissleAudio ();
		trainAnim.state.SetAnimation (0, outTrain, false);
	}

	public void State_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string animName = state.GetCurrent (trackIndex).Animation.Name;
		if (animName == tapTrain)
		{
			trainAnim.state.SetAnimation (0, idleTrain, true);
		}
		else if (animName == fillTrain)
		{
			Debug.Log ("train filled, sell done...");
			UIControl.Instance.harvestSuccessPopup.SetActive (true);
		}
		else if (animName == outTrain)
		{
			Debug.Log ("train out, start again...");
			FindObjectOfType<meGameController> ().SaveData ();
			SceneManager.LoadScene (0);
		}
	}
}

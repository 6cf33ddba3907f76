using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// The crop's animation on a plot (on the plot's PlotAnimPref). The crop grows in when the plot
/// is unlocked or plant mode ends, goes out when plant mode starts (the plot's plant button then
/// takes its place), shakes when its coins are collected and dances during the bonus.
/// </summary>
public class PlotAnimControl : MonoBehaviour
{
	public SkeletonAnimation plotAnim;
	[Spine.Unity.SpineAnimation] public string unlockPlotAnim = "InAnim";
	[Spine.Unity.SpineAnimation] public string idlePlotAnim = "IdleAnim";
	[Spine.Unity.SpineAnimation] public string touchPlotAnim = "TapAnim";
	[Spine.Unity.SpineAnimation] public string outPlotAnim = "OutAnim";
	[Spine.Unity.SpineAnimation] public string dancePlotAnim = "DanceAnim";

	void Start ()
	{
		plotAnim.state.Complete += State_Complete;
	}

	public void UnlockAnimation ()
	{
		plotAnim.state.SetAnimation (0, unlockPlotAnim, false);
	}

	public void OutAnimation ()
	{
		CancelInvoke ("PlayIdle");
		plotAnim.state.SetAnimation (0, outPlotAnim, false);
	}

	// The touch animation plays for touchTime seconds before idle resumes.
	public void TouchAnimation (float touchTime)
	{
		plotAnim.state.SetAnimation (0, touchPlotAnim, true);
		Invoke ("PlayIdle", touchTime);
	}

	public void DanceAnimation ()
	{
		plotAnim.state.SetAnimation (0, dancePlotAnim, true);
	}

	// After the bonus dance the crops return to idle one after another, plot by plot.
	public void IdleAnimation (int plotNumber, float delay)
	{
		Invoke ("PlayIdle", plotNumber * delay);
	}

	private void PlayIdle ()
	{
		plotAnim.state.SetAnimation (0, idlePlotAnim, true);
	}

	public void State_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// The crop idles once it has grown in.
		if (state.GetCurrent (trackIndex).Animation.Name == unlockPlotAnim)
		{
			PlayIdle ();
		}
		else if (state.GetCurrent (trackIndex).Animation.Name == outPlotAnim && UIControl.Instance.isPlantModeActive)
		{
			TileManager tm = GetComponentInParent<TileManager> ();
			tm.tileGrp.SetActive (false);
			FindObjectOfType<GameManager> ().PlantList[tm.plotNumber - 1].SetActive (true);
		}
	}
}

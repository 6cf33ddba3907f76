using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// The well (pump it up) on well_Normal. It pumps while the pump runs and plays its tap animation
/// when tapped, then rests until told to pump again.
/// </summary>
public class wellAnimControl : MonoBehaviour
{
	public SkeletonAnimation wellAnim;
	[Spine.Unity.SpineAnimation] public string pumpWellAnim = "ActiveAnim";
	[Spine.Unity.SpineAnimation] public string tapWellAnim = "TapAnim";
	[Spine.Unity.SpineAnimation] public string idleWellAnim = "IdleAnim";

	void Start ()
	{
		wellAnim.state.Complete += State_Complete;
	}

	public void PumpAnim ()
	{
		wellAnim.state.SetAnimation (0, pumpWellAnim, true);
	}

	public void PumpTapAnim ()
	{
		wellAnim.state.SetAnimation (0, tapWellAnim, false);
	}

	public void State_Complete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (state.GetCurrent (trackIndex).Animation.Name == tapWellAnim)
		{
			wellAnim.state.SetAnimation (0, idleWellAnim, true);
		}
	}
}

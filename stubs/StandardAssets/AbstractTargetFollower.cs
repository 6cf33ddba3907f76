// Stand-in for Unity Standard Assets' camera base class (UnityStandardAssets.Cameras.AbstractTargetFollower)
// that the game's PivotBasedCameraRig derives from; the game calls none of its members.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public abstract class AbstractTargetFollower : MonoBehaviour
	{
	}
}

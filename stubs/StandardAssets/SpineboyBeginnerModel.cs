// Stand-in for Spine's example SpineboyBeginnerModel, the model that the game's SpineboyBeginnerInput
// drives: it takes the move, shots and jumps asked of it and keeps nothing.
using UnityEngine;

public class SpineboyBeginnerModel : MonoBehaviour
{
	public void TryMove (float speed)
	{
	}

	public void TryShoot ()
	{
	}

	public void TryJump ()
	{
	}
}

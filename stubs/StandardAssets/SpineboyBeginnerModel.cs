// Stand-in for Spine's example SpineboyBeginnerModel, the model that the game's SpineboyBeginnerInput
// drives: it keeps the move, facing, shots and jumps asked of it.
using UnityEngine;

public class SpineboyBeginnerModel : MonoBehaviour
{
	public float currentSpeed;
	public bool facingLeft;
	public int shots, jumps;

	public void TryMove (float speed)
	{
		currentSpeed = speed;
		if (speed != 0)
			facingLeft = speed < 0;
	}

	public void TryShoot ()
	{
		shots++;
	}

	public void TryJump ()
	{
		jumps++;
	}
}

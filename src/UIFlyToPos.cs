using UnityEngine;

/// <summary>
/// A collect effect (coin, star, gem) that flies from where it was collected to its HUD icon and
/// disappears there. It waits in place while flySpeed is 0.
/// </summary>
public class UIFlyToPos : MonoBehaviour
{
	public float flySpeed = 15f;

	private GameObject target;

	public void FlyToPos (Vector2 from, GameObject targetObj)
	{
		transform.position = new Vector3 (from.x, from.y, transform.position.z);
		target = targetObj;
	}

	void Update ()
	{
		transform.position = Vector3.MoveTowards (transform.position, target.transform.position, flySpeed * Time.deltaTime);
		if (transform.position == target.transform.position)
		{
			Destroy (gameObject);
		}
	}
}

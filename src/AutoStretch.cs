using UnityEngine;

/// <summary>
/// Stretches its sprite (the background) over the whole screen, each frame while
/// ExecuteOnUpdate is set.
/// </summary>
public class AutoStretch : MonoBehaviour
{
	public bool ExecuteOnUpdate = true;

	void Start ()
	{
		Stretch ();
	}

	void Update ()
	{
		if (ExecuteOnUpdate)
		{
			Stretch ();
		}
	}

	private void Stretch ()
	{
		transform.localScale = Vector3.one;
		Vector3 spriteSize = GetComponent<SpriteRenderer> ().bounds.size;
		float worldScreenHeight = Camera.main.orthographicSize * 2f;
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		transform.localScale = new Vector3 (worldScreenWidth / spriteSize.x, worldScreenHeight / spriteSize.y, 1f);
	}
}

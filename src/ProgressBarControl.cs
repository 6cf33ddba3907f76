using UnityEngine;

/// <summary>
/// The plot's timer bar: while enabled, pbBar fills from left to right with the plot's
/// timer / coinGenTimer. coinIcon is the coin that shows when the plot's coins are ready.
/// </summary>
public class ProgressBarControl : MonoBehaviour
{
	public SpriteRenderer pbBG;
	public SpriteRenderer pbBar;
	public SpriteRenderer coinIcon;

	private TileManager tileManager;

	void Awake ()
	{
		tileManager = GetComponentInParent<TileManager> ();
	}

	void Update ()
	{
		float fill = Mathf.Clamp01 (tileManager.timer / tileManager.coinGenTimer);
		pbBar.transform.localScale = new Vector3 (fill, pbBar.transform.localScale.y, pbBar.transform.localScale.z);
	}
}

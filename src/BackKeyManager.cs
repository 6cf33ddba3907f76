using UnityEngine;

/// <summary>
/// The phone's back key. While ready, it closes the top popup that carries an enabled
/// BackKeyPopup; with no such popup open it asks to exit the game.
/// </summary>
public class BackKeyManager : MonoBehaviour
{
	public static BackKeyManager Instance;

	public bool isReady;

	void Awake ()
	{
		Instance = this;
	}

	void Update ()
	{
		if (!isReady || !Input.GetKeyDown (KeyCode.Escape))
		{
			return;
		}

		BackKeyPopup topPopup = null;
		foreach (BackKeyPopup popup in FindObjectsOfType<BackKeyPopup> ())
		{
			if (popup.enabled && (topPopup == null || popup.openOrder > topPopup.openOrder))
			{
				topPopup = popup;
			}
		}

		if (topPopup != null)
		{
			topPopup.ClosePopup ();
		}
		else
		{
			UIControl.Instance.exitGamePopup.SetActive (true);
		}
	}
}

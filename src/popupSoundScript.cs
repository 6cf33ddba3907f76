/*
 * Plays the popup appear sound when enabled and the disappear sound when disabled.
 */
using UnityEngine;

public class popupSoundScript : MonoBehaviour 
{
	void OnEnable ()
	{
		AudioManager.Instance.PlayPopupAppearAudio();
	}

	void OnDisable ()
	{
		AudioManager.Instance.PlayPopupDisappearAudio();
	}
}

/*
 * Destroys its popup two seconds after Start and decrements UIControl's plantMilestonePopupIndex,
 * never below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class plantMilestonePopup : MonoBehaviour 
{

	public Text milestoneTxt;

	// Use this for initialization
	void Start ()
	{
		Invoke("DestroyPopup",2f);
	}

	private void DestroyPopup()
	{
		if(UIControl.Instance.plantMilestonePopupIndex > 0)
		{
		UIControl.Instance.plantMilestonePopupIndex --; 
		}
		Destroy(this.gameObject);
	}
}

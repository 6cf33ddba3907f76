/*
 * Counts itself into UIControl.Instance.barIndex when enabled and plays its out animation 1.5
 * seconds later; DisableSideBar hides it and decrements the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class sideInfoBarScript : MonoBehaviour 
{
	
	public Text sideBarTitle;
	public bool isStatus;

	void OnEnable ()
	{
		isStatus = true;
		UIControl.Instance.barIndex ++;
		Invoke("SideBarOut",1.5f);
	}

	public void DisableSideBar()
	{
		isStatus = false;
		this.gameObject.SetActive(false);
		UIControl.Instance.barIndex --;
	}

	private void SideBarOut()
	{
		GetComponent<Animator>().SetTrigger("UpgradeSideBarOutTrigger");
	}
}

using UnityEngine;

/// <summary>
/// On a popup that the phone's back key closes. The back key closes the popup opened last, by
/// sending closeMethod (the popup's close button method) to closeTarget. Disabled while the popup
/// must not be closed (a chest being opened).
/// </summary>
public class BackKeyPopup : MonoBehaviour
{
	private static int openCount;

	public GameObject closeTarget;
	public string closeMethod;
	public int openOrder;

	void OnEnable ()
	{
		openCount++;
		openOrder = openCount;
	}

	public void ClosePopup ()
	{
		Debug.Log ("back key closes " + gameObject.name);
		closeTarget.SendMessage (closeMethod);
	}
}

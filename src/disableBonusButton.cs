/*
 * Hides UIControl's rainbow button every frame while this object stays active.
 */
using UnityEngine;

public class disableBonusButton : MonoBehaviour
{
	public bool isUseBool;	
	void OnEnable ()
	{
		Debug.Log("name : "+this.transform.gameObject.name);
	}

	void OnDisable ()
	{
	
	}

	void Update()
	{
		UIControl.Instance.rainbowButtonObj.SetActive(false);
	}
}

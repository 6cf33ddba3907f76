/*
 * Holds StaticValue.isUiActive true while this object is active, false once disabled.
 */
using UnityEngine;

public class UiStatus : MonoBehaviour {

	void OnEnable () 
	{
		StaticValue.isUiActive = true;
	}
	
	void Update () 
	{
		StaticValue.isUiActive = true;
	}
	
	void OnDisable () 
	{
		StaticValue.isUiActive = false;
	}
}

/*
 * On enable in town mode, hides vChinta and shows tChinta; otherwise changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChnageChintainTown : MonoBehaviour
{

	public GameObject vChinta;
	public GameObject tChinta;
	void OnEnable ()
	{
		if (StaticValue.isTownActiveBool) {
			vChinta.SetActive (false);
			tChinta.SetActive (true);
		}
	}

}

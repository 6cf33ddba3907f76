/*
 * Makes a 2D object with a collider act as a button. A press on it scales it to newScaleX and
 * plays an optional sound. A release on it restores the earlier scale and starts the UIControl
 * coroutine named by methodeName. Press and release each raycast from Camera.main through the
 * mouse position, and isButtonActive carries the press over to the release. While
 * StaticValue.isUiActive is true, all input is ignored.
 */
using System;
using UnityEngine;

public class GameButton : MonoBehaviour
{
    public UIControl uiControl;
    public String methodeName;
    float oldScaleX;
    public float newScaleX;
    public AudioSource buttonAudio;
    public bool isButtonActive;

    void OnEnable()
    {
        // Only the x scale is saved. On restore it is applied to both x and y, and z is set to 1.
        oldScaleX = this.transform.localScale.x;
        uiControl = FindObjectOfType<UIControl>();
    }
    // Update is called once per frame
    void Update()
    {
        // If the UI turns active between press and release, the release is skipped. The button
        // stays scaled and armed until a later release happens with the UI inactive.
        if (StaticValue.isUiActive)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only the first collider the ray meets counts, so another collider in front of this
            // object takes the click.
            Collider2D hitCollider = Physics2D.GetRayIntersection(ray, Mathf.Infinity).collider;
            if (hitCollider != null && hitCollider.gameObject == this.transform.gameObject)
            {
                Debug.Log("ui status -------->>>>>>>>>>>>>> " + StaticValue.isUiActive);
                isButtonActive = true;
                this.transform.localScale = new Vector3(newScaleX, newScaleX, 1.0f);

                if (buttonAudio != null)
                {
                    buttonAudio.Play();
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (!isButtonActive)
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Collider2D hitCollider = Physics2D.GetRayIntersection(ray, Mathf.Infinity).collider;
            if (hitCollider != null && hitCollider.gameObject == this.transform.gameObject)
            {
                isButtonActive = false;

                Debug.Log("ui status --------------------> " + StaticValue.isUiActive);

                this.transform.localScale = new Vector3(oldScaleX, oldScaleX, 1.0f);

                // StartCoroutine with a string only works if UIControl has a coroutine method with
                // exactly this name.
                uiControl.StartCoroutine(methodeName);
            }
            else
            {
                // A release away from the object cancels the press: the scale is restored and
                // nothing is invoked.
                isButtonActive = false;
                this.transform.localScale = new Vector3(oldScaleX, oldScaleX, 1.0f);
            }
        }
    }
}

/*
 * Makes a Spine shop sprite in the world act as a button, using its own 2D collider. Pressing on
 * it scales it to newScaleX and plays the tap animation. Releasing over the same object restores
 * the original scale and starts the UIControl coroutine named by methodeName, while releasing
 * elsewhere only restores the scale. Input is ignored during the early tutorial, while a UI is
 * active, or in plant mode. When "TapAnim" finishes, the Complete handler goes back to the looping
 * idle animation.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ShopButton : MonoBehaviour {
    public UIControl uiControl;
    public string methodeName;
    private float oldScaleX;
    public float newScaleX;

    public SkeletonAnimation shopAnim;
    [SpineAnimation]
    public string idleShop;
    [SpineAnimation]
    public string openShop;
    [SpineAnimation]
    public string open2Shop;
    [SpineAnimation]
    public string tapShop;
    private bool isTapEnd = false;

    public bool isShopOpen;

    Transform checkObj;

    void Start () {
        // Captured once at start. Both axes are restored to this x scale on release.
        oldScaleX = transform.localScale.x;
        uiControl = FindObjectOfType<UIControl>();
        shopAnim.state.Complete += State_Complete;

        shopAnim.state.SetAnimation(0, idleShop, true);

    }
	
	void Update () {
        // Presses are ignored until tutorialIndex reaches 6.
        if (StaticValue.tutorialIndex < 6)
        {
            return;
        }
        if (StaticValue.isUiActive == true || uiControl.isPlantModeActive == true)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {

            Ray toMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only the first 2D collider along the ray counts, so anything in front of this sprite
            // takes the press.
            RaycastHit2D rayHit = Physics2D.GetRayIntersection(toMouse, Mathf.Infinity);

            if (rayHit.collider != null && rayHit.collider.gameObject == gameObject)
            {
                checkObj = rayHit.collider.gameObject.transform;
                AudioManager.Instance.PlayButtonAudio();
                transform.localScale = new Vector3(newScaleX, newScaleX, 1);
                ShopTapAnimation();
            }

        }

        if (Input.GetMouseButtonUp(0))
        {
            Ray toMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D rayHit = Physics2D.GetRayIntersection(toMouse, Mathf.Infinity);
            // A release counts only if the press started on this object.
            if (checkObj == null)
            {
                return;
            }
            if (rayHit.collider != null && rayHit.collider.gameObject == checkObj.gameObject)
            {
                transform.localScale = new Vector3(oldScaleX, oldScaleX, 1);
                // Starting the coroutine by name requires methodeName to name an IEnumerator
                // method on UIControl.
                uiControl.StartCoroutine(methodeName);
                checkObj = null;
            }
            else
            {
                transform.localScale = new Vector3(oldScaleX, oldScaleX, 1);
                checkObj = null;
            }
        }
    }

    public void ShopTapAnimation()
    {
        shopAnim.state.SetAnimation(0, tapShop, false);
        isShopOpen = false;
    }

    public void ShopIdleAnimation()
    {
        shopAnim.state.SetAnimation(0, idleShop, false);
        isShopOpen = false;
    }

    public void ShopOpenAnimation()
    {
        shopAnim.state.SetAnimation(0, openShop, false);
        isShopOpen = true;
    }

    public void ShopOpen2Animation()
    {
        // Loops, and leaves isShopOpen unchanged.
        shopAnim.state.SetAnimation(0, open2Shop, true);
    }

    public void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // This compares against the literal "TapAnim" rather than the tapShop field, so idle
        // resumes only if tapShop names that animation.
        if (state.GetCurrent(trackIndex).Animation.Name == "TapAnim")
        {
            Debug.Log("animaton complete...");
            shopAnim.state.SetAnimation(0, idleShop, true);
        }
    }
}

using UnityEngine;
using Spine.Unity;

public class PlaySpineAnim : MonoBehaviour {

    SkeletonAnimation sAnimation;
    public string animationName,touchAnim;
	// Use this for initialization
	void Start () {
        sAnimation = GetComponent<SkeletonAnimation>();
        PlayIdle();
	}
	
	// Update is called once per frame
	void Update () {
        // A press anywhere on screen triggers the touch animation, not only a press on this
        // object.
        if (Input.GetMouseButtonDown(0))
        {
            ChangeAnim();
        }
	}

    void ChangeAnim()
    {
        // With no touchAnim set, taps leave the idle animation playing.
        if (touchAnim == string.Empty || touchAnim == null)
        {
            return;
        }
        sAnimation.Initialize(true);
        sAnimation.loop = true;
        sAnimation.AnimationName = touchAnim;

        // touchAnim plays for 0.3 seconds before idle resumes; a new tap restarts the 0.3 seconds.
        CancelInvoke("PlayIdle");
        Invoke("PlayIdle", 0.3f);
    }

    void PlayIdle()
    {
        sAnimation.Initialize(true);
        sAnimation.loop = true;
        sAnimation.AnimationName = animationName;
    }
}

/*
 * Runs the rain countdown. Each frame it lowers StaticValue.rainRemainTime and shows the time as
 * h:mm:ss on two TextMeshes. While time remains it sets rainProfit to activeRainProfit. At zero it
 * sets rainProfit back to 1, plays the well animation once without looping, removes the pump
 * effect in the village, and destroys its own GameObject. Start loops the well animation and
 * spawns the pump effect when the town is not active.
 */
using UnityEngine;

public class RainTimerControl : MonoBehaviour
{
    public TextMesh rainTimer;
    public TextMesh rainTimerShadow;
    public GameObject pumpEffectPref;
	public Spine.Unity.SkeletonAnimation wellAnim;
	[Spine.Unity.SpineAnimation] public string pumpAnim;
    // Use this for initialization
    void Start()
    {
        Debug.Log("play pumpit up anim....");
        GameObject wellLoc;
        wellLoc = GameObject.Find("wellEffLoc");
		wellAnim = GameObject.Find("wellAnimation").GetComponent<Spine.Unity.SkeletonAnimation>();
        if (wellLoc != null)
        {
            if (!StaticValue.isTownActiveBool)
            {
                GameObject pumpEff = Instantiate(pumpEffectPref, wellLoc.transform.position, Quaternion.Euler(0, 0, 0));
            }

			wellAnim.state.SetAnimation(0, "ActiveAnim", true);
        }
    }

    public void playWellAnim() {
        Debug.Log("Play wind mill anim......");
			wellAnim = GameObject.Find("wellAnimation").GetComponent<Spine.Unity.SkeletonAnimation>();
			wellAnim.Initialize(true);
			wellAnim.state.SetAnimation(0, "ActiveAnim", true);
    }
    // Update is called once per frame
    void Update()
    {
        // The parts come from the value before this frame's subtraction. For example, 3725 s shows
        // as 1:02:05.
        float hours = StaticValue.rainRemainTime / 3600;
        float minutes = (StaticValue.rainRemainTime % 3600) / 60;
        float seconds = (StaticValue.rainRemainTime % 3600) % 60;
        StaticValue.rainRemainTime -= Time.deltaTime;
        rainTimer.text = "" + (int)hours + ":" + ((int)minutes).ToString("00") + ":" + ((int)seconds).ToString("00");
        rainTimerShadow.text = "" + (int)hours + ":" + ((int)minutes).ToString("00") + ":" + ((int)seconds).ToString("00");

        if (StaticValue.rainRemainTime <= 0)
        {
			
            StaticValue.rainProfit = 1;
			wellAnim.state.SetAnimation(0, "ActiveAnim", false);
            if (!StaticValue.isTownActiveBool)
            {
                // The spawned effect is looked up by the name Instantiate gave it, so it can be
                // destroyed along with the timer.
                GameObject pumpEffect = GameObject.Find("PumpEffect(Clone)");
                if (pumpEffect != null)
                {
                    Destroy(pumpEffect);
                }
            }
            Destroy(gameObject);
        }
        else
        {
            StaticValue.rainProfit = StaticValue.activeRainProfit;
        }
    }
}

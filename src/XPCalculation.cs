/*
 * Tracks tap-driven experience and levels, and animates an XP progress bar. Enough taps add 10 XP,
 * move the bar toward the new fraction and fly star effects to it. When XP reaches the
 * requirement, the level goes up and the requirement grows by the multiplier. A level-up also
 * shows an effect, reports to analytics and achievements, and flies gems to the HUD before adding
 * 10 of them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class XPCalculation : MonoBehaviour {

    public Text xpLevelTxt;
    public Image xpProgressBarImg;
    public int tapCount;
    public int xpCount;
    public float xpMultiplier = 1.5f;
    public int xpLevel = 1;
    /// <summary>
    /// XP needed for the current level, multiplied on each level-up.
    /// </summary>
    public float xpRequire = 50;
    public int requireTap = 0;
    public float xpDivision = 10;
    /// <summary>
    /// While true, Update eases the bar toward progressVal.
    /// </summary>
    public bool runPB = false;
    public float progressVal;
    public GameObject starEffectPF;

    public GameObject levelUpUI;
    public Animator levelUpAnimator;
    public GameObject gemsEffectPF;
    public Transform gemsLoc;

    void Update() {

     

        if (runPB)
        {
            // Eases the fill toward the target at a rate of twice the frame time, and stops once
            // it is within 0.01 below the target.
            xpProgressBarImg.fillAmount = Mathf.Lerp(xpProgressBarImg.fillAmount, progressVal, Time.deltaTime * 2);
            if (xpProgressBarImg.fillAmount > progressVal - 0.01f)
            {
                runPB = false;
            }

            // A full bar, reached when XP fills a level, snaps both the bar and its target back to
            // zero for the new level.
            if (progressVal >= 1)
            {
                progressVal = 0;
                xpProgressBarImg.fillAmount = 0;
            }
        }

    }
    public void TapXpCalculation(GameObject plotObj) {

        // Taps are ignored while a UI panel is open.
        if (StaticValue.isUiActive)
        {
            return;
        }


        Debug.Log("XXXXXXXXXXXXXXXXXXXXx "+plotObj.name);
        tapCount++;

        
        // Taps needed for each 10 XP grow with both requirement and level. At the defaults (50 XP,
        // level 1, division 10) that is (int)(50*2/10) = 10 taps, so 50 taps fill level 1.
        requireTap = (int)( xpRequire * (xpLevel+1) / xpDivision);
        if (tapCount >= requireTap)
        {
            tapCount = 0;
            xpCount += 10;

            progressVal = (float)xpCount / xpRequire;
            runPB = true;
            StartCoroutine(CreateXpCollectEffect(plotObj));

            
        }


        // Checked after every tap, so XP added earlier by XPReward can also trigger the level-up
        // here.
        if (xpCount >= xpRequire)
        {
            xpCount = 0;
            xpLevel++;
            StaticValue.xpLevel = xpLevel;
            // Truncated to an integer, so 50 becomes 75 and then 112. At level 2 that means
            // (int)(75*3/10) = 22 taps per 10 XP.
            xpRequire = (int)( xpRequire*xpMultiplier);
            UpdateXpHUD();

            ShowLevelUpEffect();
            meAnalyticsController.instance.setXpLevelUp(xpLevel.ToString());

            mePluginManager.instance.xpAchievement(xpLevel);

            if (xpLevel == 2)
            {
                // Reaching level 2 shows the second tutorial HUD object.
                TutorialController.instance.lHudObjects[1].SetActive(true);
            }

            StartCoroutine( CreateGems() );
        }
        
    }

    /// <summary>
    /// Adds XP and animates the bar, but the level-up check waits for the next tap.
    /// </summary>
    public void XPReward(int xp) {
        Debug.Log("get xp rewards : "+xp);
        xpCount += xp;
        progressVal = (float)xpCount / xpRequire;
        runPB = true;
    }

    public void UpdateXpHUD() {
        xpLevelTxt.text = "" + xpLevel;
    
    }

    void ShowLevelUpEffect() {
        levelUpUI.SetActive(true);
        levelUpAnimator.SetTrigger("levelUpTrigger");
    }

    public void UpdateXpProgressBar() {
        xpProgressBarImg.fillAmount = (float)xpCount / xpRequire;
    }

    public IEnumerator CreateXpCollectEffect(GameObject plotObj) {
        

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("create xp effect...");

            // Fixed target offset passed to each star's fly component, along with the progress bar
            // object.
            Vector2 pos = new Vector2(-0.5f, 0);
            GameObject star = GameObject.Instantiate(starEffectPF, new Vector3(0, 0, 0), Quaternion.identity);

            star.transform.parent = UIControl.Instance.transform;

            RectTransform rect = star.GetComponent<RectTransform>();
            rect.localScale = new Vector3 (1.5f, 1.5f, 1.5f);

            // Each star is held still for the 0.15 s delay and then released at speed 15, so the
            // three stars leave one after another.
            star.GetComponent<UIFlyToPos>().flySpeed = 0;
            star.GetComponent<UIFlyToPos>().FlyToPos(pos, xpProgressBarImg.gameObject); 
            yield return new WaitForSeconds(0.15f);
            star.GetComponent<UIFlyToPos>().flySpeed = 15;
        }
    
    }

    private IEnumerator CreateGems()
    {

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("create xp effect...");

            Vector2 pos = new Vector2(gemsLoc.position.x, gemsLoc.position.y);
            GameObject gem = GameObject.Instantiate(gemsEffectPF, new Vector3(0, 0, 0), Quaternion.identity);

            gem.transform.parent = UIControl.Instance.transform;

            RectTransform rect = gem.GetComponent<RectTransform>();
            rect.localScale = new Vector3(1.5f, 1.5f, 1.5f);

            gem.GetComponent<UIFlyToPos>().flySpeed = 0;
            gem.GetComponent<UIFlyToPos>().FlyToPos(pos, TutorialController.instance.gemsHUDImg.gameObject);
            yield return new WaitForSeconds(0.1f);
            gem.GetComponent<UIFlyToPos>().flySpeed = 15;
        }
        // Gems are credited only after all three effects have been spawned, and the HUD count is
        // then refreshed.
        StaticValue.totalGems += 10;
        UIControl.Instance.UpdateGems();

    }
    

  
}

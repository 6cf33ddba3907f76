/*
 * A purchasable plant button for one plot. Awake loads its starting cost and growth percent from
 * levelManager.tileData and hides the object. While the button is held under the cursor and
 * plantButtonActive allows it, Update buys one plant: PlantMoneyCalculation spends coins, raises
 * the cost, counts the plant and applies the front milestone from PlantingMileStone, then
 * PlantCalculation pushes the count to the plot's TileManager. PurchasePlanting repeats the count,
 * cost and milestone growth without charging coins. Coins live in StaticValue.totalCoins; rewards
 * change tileManager.coinGenTimer and plantMultiplier.
 */
using UnityEngine;
using System;

public class PlantingControl : MonoBehaviour {
    
    public TextMesh plantCntTxt;
    public TextMesh plantCostTxt;
    public TextMesh plantLevelTxt;

    public double initialPlantingCost;
    /// <summary>
    /// Price of the next purchase. It is deducted from StaticValue.totalCoins and compared with it
    /// each frame to show or hide plantLock.
    /// </summary>
    public double currentPlantingCost;
    /// <summary>
    /// After any purchase this equals currentPlantingCost. UpdatePlanInfo treats 0 as unset and
    /// fills it with the initial cost.
    /// </summary>
    public double nextPlantingCost;

    /// <summary>
    /// Number of plants bought. It drives tile earnings and milestone thresholds.
    /// </summary>
    public float plantCnt;
    /// <summary>
    /// Percent added to the cost on each purchase, read from tileData in Awake.
    /// </summary>
    public float costPercent;

    public LevelManager levelManager;
    public CurrencyControl currencyControl;
    public TileManager tileManager;
    public PlantingMileStone plantingMilestone;

    public double curPlotPrice;
    /// <summary>
    /// Adds up the seconds the button is held under the cursor and resets to 0 after a purchase.
    /// </summary>
    public float offsetTime;

    public GameObject plantProgressBarPov;

    public GameObject plantLock;

    /// <summary>
    /// ProgressBarUpdate sets this to 25 every time it runs, so any inspector value is replaced.
    /// </summary>
    public float divPB;

    public Animator animator;
    /// <summary>
    /// Shown as "Level N". Each milestone reached through a tap purchase adds one.
    /// </summary>
    public int plantLevelIndex = 1;
    public PlantButtonActive plantButtonActive;
    public GameObject milestoneInfoPref;
    public GameObject plantButtonEff;
    /// <summary>
    /// A 1-based id, offset by tileManager.plotIndex to choose the card icon in OnEnable.
    /// </summary>
    public int plantId;
    public SpriteRenderer plantIcon;
    int plotIndex;

    /// <summary>
    /// Purchases since the last tap milestone, which fill the progress bar out of divPB.
    /// </summary>
    public float progressBarIndex;

    /// <summary>
    /// Reset on every enable so the plot number is added to plantEventNameList once per enable.
    /// </summary>
    private bool runOnce = true;

    void Awake()
    {
        currencyControl = FindObjectOfType<CurrencyControl>();
        levelManager = FindObjectOfType<LevelManager>();
        plantingMilestone = transform.GetComponent<PlantingMileStone>();

        // The object name picks the tileData row: "plant1" through "plant9" read rows 0 to 8. Any
        // other name keeps the inspector values.
        switch (transform.gameObject.name)
        {
            case "plant1":
                initialPlantingCost = levelManager.tileData[0].initialPlantCost;
            costPercent = levelManager.tileData[0].plantCostPercent;
            Debug.Log(levelManager.tileData[0].initialPlantCost);
                break;
            case "plant2":
                initialPlantingCost = levelManager.tileData[1].initialPlantCost;
            costPercent = levelManager.tileData[1].plantCostPercent;
            break;
            case "plant3":
                initialPlantingCost = levelManager.tileData[2].initialPlantCost;
            costPercent = levelManager.tileData[2].plantCostPercent;
            break;
            case "plant4":
                initialPlantingCost = levelManager.tileData[3].initialPlantCost;
            costPercent = levelManager.tileData[3].plantCostPercent;
            break;
            case "plant5":
                initialPlantingCost = levelManager.tileData[4].initialPlantCost;
            costPercent = levelManager.tileData[4].plantCostPercent;
            break;
            case "plant6":
                initialPlantingCost = levelManager.tileData[5].initialPlantCost;
            costPercent = levelManager.tileData[5].plantCostPercent;
            break;
            case "plant7":
                initialPlantingCost = levelManager.tileData[6].initialPlantCost;
            costPercent = levelManager.tileData[6].plantCostPercent;
            break;
            case "plant8":
                initialPlantingCost = levelManager.tileData[7].initialPlantCost;
            costPercent = levelManager.tileData[7].plantCostPercent;
            break;
            case "plant9":
                initialPlantingCost = levelManager.tileData[8].initialPlantCost;
            costPercent = levelManager.tileData[8].plantCostPercent;
            break;
        }

        plantCntTxt.text = string.Empty + plantCnt;
        // nextPlantingCost is still 0 at this point, so UpdatePlanInfo sets it to the initial cost
        // before showing it.
        UpdatePlanInfo();
        currentPlantingCost = initialPlantingCost;

        // The button stays hidden after setup until it is activated. At that point OnEnable
        // refreshes the icon and labels.
        transform.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        UpdatePlanInfo();
    }

    void OnEnable()
    {
        runOnce = true;
        if (StaticValue.isTownActiveBool)
        {
            // In town mode the card index is (plantId - 1) + plotIndex. For example, plantId 2 on
            // plotIndex 3 uses cardData[4].
            plantIcon.sprite = CardManager.Instance.cardData[(plantId - 1) + tileManager.plotIndex].cardIcon;
        }
        UpdatePlanInfo();
    }

    public void UpdatePantingCost()
    {
        // Shows the cost rounded to a whole number before myCalc formats it. UpdatePlanInfo does
        // not round.
        plantCostTxt.text = string.Empty + currencyControl.myCalc(System.Math.Round(nextPlantingCost));
    }

    /// <summary>
    /// Returns true with no checks.
    /// </summary>
    public bool PlantActive()
    {
        return true;
    }

    // Update is called once per frame
    void Update () {

        AnimatorStateInfo animatorStateInfo = animator.GetNextAnimatorStateInfo(0);
        // GetMouseButton is true on every frame the button is held, not only on the press frame.
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A 2D hit test at the cursor. Only a hit on this object's own collider counts.
            RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
            if (hit.collider != null && hit.collider.gameObject == transform.gameObject)
            {
                    offsetTime += Time.deltaTime;
                // Buys only when another component has set isActivePlant and the coin lock is
                // hidden.
                if (plantButtonActive.isActivePlant && !plantLock.activeSelf)
                {
                    // Clearing the flag stops a held button from buying again on every frame.
                    plantButtonActive.isActivePlant = false;
                    animator.SetTrigger("plantButton");
                    Vector3 pos = this.transform.position;
                    GameObject buttonEff = Instantiate(plantButtonEff, new Vector3(pos.x, pos.y + 0.2f, -0.95f), Quaternion.identity);
                    // This must run before PlantCalculation so the earnings use the new plantCnt.
                    // If coins are short it returns early, and PlantCalculation then writes the
                    // unchanged count.
                    PlantMoneyCalculation();
                    PlantCalculation(hit.collider.gameObject);
                    levelManager.gameManager.CheckCoinUpgradeAvailable();
                    offsetTime = 0f;

                    // Records this plot's number in the game manager's plant event list once per
                    // enable.
                    if (runOnce)
                    {
                    
                        runOnce = false;
                        levelManager.gameManager.plantEventNameList.Add(tileManager.plotNumber.ToString());
                    }
                }
            }
        }

        // Checked every frame after any purchase, so the lock reflects the raised cost right away.
        if (StaticValue.totalCoins < currentPlantingCost)
        {
            plantLock.SetActive(true);
        }
        else
        {
            plantLock.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing except show the lock when coins are short. Otherwise it deducts the cost and
    /// applies growth, the count, the progress bar and any milestone.
    /// </summary>
    void PlantMoneyCalculation()
    {
        if (StaticValue.totalCoins < currentPlantingCost)
        {
            plantLock.SetActive(true);
            return;
        } 
        else
        {
            // Spends the price before it is raised, so the player pays currentPlantingCost as it
            // was before this tap.
            StaticValue.totalCoins -= currentPlantingCost;
            UIControl.Instance.UpdateCoin();

            //Planting
            nextPlantingCost = currentPlantingCost + (costPercent * currentPlantingCost / 100);
            // Compound growth: with a cost of 100 and costPercent 7, the next cost is 107, then
            // 114.49.
            currentPlantingCost = nextPlantingCost;

            plantCnt++;
            // The tutorial controller is told about every successful purchase.
            TutorialController.instance.planting();

            // Each purchase adds one step to the bar. The step is undone only when a milestone
            // resets the bar.
            progressBarIndex++;

            plantCntTxt.text = string.Empty + plantCnt;
            plantCostTxt.text = string.Empty + currencyControl.myCalc(System.Math.Round(nextPlantingCost));

            // Only element 0 is checked, so at most one milestone is consumed per purchase, and
            // none once the list is used up.
            if (plantingMilestone.plantMilestoneList.Count > 0 && plantCnt >= plantingMilestone.plantMilestoneList[0].plantCnt)
            {
                // A milestone empties the progress bar and raises the level shown.
                progressBarIndex = 0f;
                plantLevelIndex++;

                // A cutTime reward reduces the coin timer by its percent. For example, a timer of
                // 10 with cutTime 20 becomes 8.
                if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.cutTime)
                {
                    // NewCoinGenTime reads element 0, so it must run before RemoveAt below.
                    tileManager.coinGenTimer = NewCoinGenTime(); 

                    Vector3 pos = this.transform.position;
                    // The reward popup is spawned at the button's position with z set to -2.
                    GameObject milestoneInfo = Instantiate(milestoneInfoPref, new Vector3(pos.x, pos.y, -2f), Quaternion.identity);
                    // The popup prefab must have a child path Root/mileStoneTxt that holds a
                    // TextMesh.
                    TextMesh milestoneTxt = milestoneInfo.transform.FindChild("Root").transform.FindChild("mileStoneTxt"). GetComponent<TextMesh>();
                    milestoneTxt.text = string.Empty + plantingMilestone.plantMilestoneList[0].cutTime + "% Faster";
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit)
                {
                    // Multipliers compound: a x2 reward followed by a x3 reward leaves
                    // plantMultiplier six times larger.
                    tileManager.plantMultiplier *= 2; 

                    Vector3 pos = this.transform.position;
                    GameObject milestoneInfo = Instantiate(milestoneInfoPref, new Vector3(pos.x, pos.y, -2f), Quaternion.identity);
                    TextMesh milestoneTxt = milestoneInfo.transform.FindChild("Root").transform.FindChild("mileStoneTxt").GetComponent<TextMesh>();
                    milestoneTxt.text = "Profits x 2";
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit3)
                {
                    tileManager.plantMultiplier *= 3;
                    Vector3 pos = this.transform.position;
                    GameObject milestoneInfo = Instantiate(milestoneInfoPref, new Vector3(pos.x, pos.y, -2f), Quaternion.identity);
                    TextMesh milestoneTxt = milestoneInfo.transform.FindChild("Root").transform.FindChild("mileStoneTxt").GetComponent<TextMesh>();
                    milestoneTxt.text = "Profits x 3";
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit4)
                {
                    tileManager.plantMultiplier *= 4;
                    Vector3 pos = this.transform.position;
                    GameObject milestoneInfo = Instantiate(milestoneInfoPref, new Vector3(pos.x, pos.y, -2f), Quaternion.identity);
                    TextMesh milestoneTxt = milestoneInfo.transform.FindChild("Root").transform.FindChild("mileStoneTxt").GetComponent<TextMesh>();
                    milestoneTxt.text = "Profits x 4";
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit5)
                {
                    tileManager.plantMultiplier *= 5;

                    Vector3 pos = this.transform.position;
                    GameObject milestoneInfo = Instantiate(milestoneInfoPref, new Vector3(pos.x, pos.y, -2f), Quaternion.identity);
                    TextMesh milestoneTxt = milestoneInfo.transform.FindChild("Root").transform.FindChild("mileStoneTxt").GetComponent<TextMesh>();
                    milestoneTxt.text = "Profits x 5";
                }
                // Dropping the used entry makes the next one element 0. Entries are taken in list
                // order whatever their thresholds.
                plantingMilestone.plantMilestoneList.RemoveAt(0);
            }
            
            // Redraws the bar after any reset so a milestone shows as empty.
            ProgressBarUpdate();
            // Fires only on the purchase that makes plantCnt exactly 5 while the plant10Seeds
            // tutorial step is active.
            if(TutorialController.instance.currentTutorial == tutorial.plant10Seeds && plantCnt == 5)
            {
                TutorialController.instance.onNextButton();
                meAnalyticsController.instance.setTutorialEvent("Plant_5_Seeds");
            }
        }
    }

    /// <summary>
    /// Applies index purchases without touching coins. An index of 0 or less changes nothing.
    /// </summary>
    public void PurchasePlanting(int index)
    {
        // Unlike a tap purchase, each step leaves progressBarIndex and plantLevelIndex unchanged,
        // does not redraw the bar and does not update tileManager earnings.
        for(int i = 0; i < index; i++)
        {
            nextPlantingCost = currentPlantingCost + (costPercent * currentPlantingCost / 100);
            currentPlantingCost = nextPlantingCost;

            plantCnt++;
            plantCntTxt.text = string.Empty + plantCnt;
            plantCostTxt.text = string.Empty + currencyControl.myCalc(System.Math.Round(nextPlantingCost));

            if (plantingMilestone.plantMilestoneList.Count > 0 && plantCnt >= plantingMilestone.plantMilestoneList[0].plantCnt)
            {
                Debug.Log("plant mile stone is happing here...");
               
                if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.cutTime)
                {
                    // On this path a cutTime reward always halves the timer and ignores the
                    // entry's cutTime value. For example, 10 becomes 5.
                    tileManager.coinGenTimer = tileManager.coinGenTimer * 0.5f;
                    UIControl.Instance.CreatePlantMilestonePopup("Cut time 50%");
                } 
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit)
                {
                    tileManager.plantMultiplier *= 2;
                    UIControl.Instance.CreatePlantMilestonePopup("Get profit 2x");
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit3)
                {
                    tileManager.plantMultiplier *= 3;
                    UIControl.Instance.CreatePlantMilestonePopup("Get profit 3x");
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit4)
                {
                    tileManager.plantMultiplier *= 4;
                    UIControl.Instance.CreatePlantMilestonePopup("Get profit 4x");
                }
                else if (plantingMilestone.plantMilestoneList[0].kReward == PlantingMileStone.rewards.plotProfit5)
                {
                    tileManager.plantMultiplier *= 5;
                    UIControl.Instance.CreatePlantMilestonePopup("Get profit 5x");
                }
                // Milestones are consumed one per step at most, so a loop of 10 steps can pass
                // several thresholds in order.
                plantingMilestone.plantMilestoneList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// The obj argument is not read.
    /// </summary>
    void PlantCalculation(GameObject obj)
    {
        // Earnings scale linearly with the count: initialEarning 2 with 4 plants gives 8.
        tileManager.currentEarning = tileManager.initialEarning * plantCnt;
        tileManager.plantNumber = plantCnt;
    }

    public void UpdatePlanInfo()
    {
        plantCntTxt.text = string.Empty + plantCnt;
        // Zero means no cost has been set yet, so the initial cost fills it in.
        if(nextPlantingCost == 0)
        {
            nextPlantingCost = initialPlantingCost;
        }
        // Formats the cost without rounding, unlike UpdatePantingCost.
        plantCostTxt.text = currencyControl.myCalc(nextPlantingCost);
        ProgressBarUpdate();
    }

    void PlantingMilestone()
    {

    }

    /// <summary>
    /// Scales the bar's x axis by progressBarIndex / 25 and refreshes the level label.
    /// </summary>
    void ProgressBarUpdate()
    {
        divPB = 25f;
        float fill = progressBarIndex / divPB;
        // The fill is not clamped. For example, 10 steps give 0.4, while 30 steps with no
        // milestone give 1.2.
        plantProgressBarPov.transform.localScale = new Vector3(fill, 1, 1);

        plantLevelTxt.text = "Level " + plantLevelIndex;
    }

    /// <summary>
    /// Reads plantMilestoneList[0], so the list must be non-empty and the entry must not yet have
    /// been removed.
    /// </summary>
    float NewCoinGenTime()
    {
        return tileManager.coinGenTimer - ((tileManager.coinGenTimer * plantingMilestone.plantMilestoneList[0].cutTime) / 100);
    }
}

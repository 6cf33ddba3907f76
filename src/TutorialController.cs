/*
 * Runs a scripted, step-by-step onboarding sequence. The steps come from the level manager's
 * tutorial data, indexed by the shared StaticValue.tutorialIndex, and each entry's enum name is
 * invoked by string as a method of the same name after a computed delay. A step method dims the
 * scene, brings the relevant button or tile forward, places a pointing hand and shows a target or
 * a typed message. Game code reports player actions through the public callbacks (plot unlock,
 * plant, harvest, upgrade, rupee), which either raise a sub-phase counter and rerun the same step
 * or advance the index. startTutorial always resets the overlay through closeAll first, and
 * advancing past the last entry through onNextButton unlocks the HUD and grants a gem reward.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static TutorialController instance;
    /// <summary>
    /// Step currently running; tutorial.NONE means no step is active or the list is finished.
    /// Callbacks compare against it to decide whether a player action belongs to this step.
    /// </summary>
    public tutorial currentTutorial;
    public GameObject gGameHandObject, gUIHandObject, gHarvestHAndObject, gTutorialMessage, gTutorialBlackScreen, gStateSelectScreen, gNameSelectScreen, gTip, gStory;
    public Transform gUpgradeButton, gPumpButton, gPlantButton, gTrainButton, gPlantTile1, gTile1, gTile2, gTile3, tBonusHandPos;
    public Animator msgAnimator;
    public Text tTutorialMessage;
    /// <summary>
    /// Sub-step within the current step (0, 1 or 2 for the multi-tap steps). onNextButton resets it
    /// to 0, and onPlantButtonClick, onUpgradeHouseClick and onHarvestButton raise it before
    /// rerunning startTutorial.
    /// </summary>
    public int iTutoPhase;
    /// <summary>
    /// Step of the previous data entry, refreshed by getTutorialDelay and read by showMessage; it
    /// stays NONE while the index is 0.
    /// </summary>
    tutorial lastTutorial = tutorial.NONE;
    LevelManager levelManager;
    /// <summary>
    /// Hand anchors read by index: 0 for the first plot and coin steps, 1 for the upgrade steps, 2
    /// for the plant button, 3 for the planting tile, 4 and 6 for the second and third plots, 5 for
    /// the pump and 8 for the train. Index 7 is not read here, but the list must reach index 8.
    /// </summary>
    public List<Transform> positions = new List<Transform>();
    public TutorialTarget targetMsg;
    /// <summary>
    /// When set, startTutorial marks the whole tutorial as done by pushing the index past the list,
    /// then unlocks the HUD.
    /// </summary>
    public bool bDisableTutorial;
    /// <summary>
    /// True while the type coroutine is still appending characters; onNextButton then completes the
    /// text instead of advancing.
    /// </summary>
    bool bIsTyping;
    public float typingSpeed = 0.03f;
    Coroutine typingEffect;
    /// <summary>
    /// Set by pumpITupAdFail so the next message, whether typed or completed, is the fallback pump
    /// text instead of the step's own text. It is cleared when that message finishes.
    /// </summary>
    bool bPumpStatus;
    /// <summary>
    /// Coin thresholds for the five collection steps, in the order collect15Conins,
    /// collect30Conins, collect150Coins, collect500Coins, collect2ThCoin; at least five entries are
    /// required.
    /// </summary>
    public List<int> collectCoins = new List<int>();
    /// <summary>
    /// Set when the fifth-plot step completes and cleared when the harvest step's first phase
    /// shows.
    /// </summary>
    public bool bIsHarvetTutorial;
    /// <summary>
    /// HUD elements hidden during steps; lockAllHud and unlockAllHud treat indices 0, 1, 3 and 4
    /// specially, so at least five entries are needed.
    /// </summary>
    public List<GameObject> lHudObjects = new List<GameObject>();
    /// <summary>
    /// Extra icons shown by playChintaAnim for three tutorial IDs and hidden again by closeAll; all
    /// three slots must be assigned.
    /// </summary>
    public GameObject[] icons = new GameObject[3];
    public GameObject gTransitionEffect, gSettingButton, gXpButton;
    /// <summary>
    /// Gate for onNextButton. It is cleared on each accepted tap and set again by startTutorial, by
    /// the end of typing or by stopTyping, so a second tap before then is ignored.
    /// </summary>
    bool canSkip;
    public SkeletonGraphic chintaAnim;
    public GameObject gemsEffPref;
    public Transform gemLoc;
    public Image gemsHUDImg;
    /// <summary>
    /// Gem effects spawned by CreateGems and later released by MoveGems.
    /// </summary>
    public List<GameObject> gemEffList = new List<GameObject>();
    XPCalculation xpc;

    /// <summary>
    /// Caches the level manager and the XP calculator. Every step lookup reads levelManager and
    /// lockAllHud reads xpc, so startTutorial must not run before this.
    /// </summary>
    void Start()
    {
        instance = this;
        levelManager = UIControl.Instance.levelManager;
        xpc = FindObjectOfType<XPCalculation>();
    }

    /// <summary>
    /// Resolves and schedules the step at StaticValue.tutorialIndex. The step method is called by
    /// name through Invoke, so each step name used in the data must match a method of this class
    /// exactly; renaming either side breaks that step.
    /// </summary>
    public void startTutorial()
    {
        // Clears the hands, overlay, tips and z offsets left by the previous step or phase before
        // anything new is shown.
        closeAll();
        if (bDisableTutorial)
        {
            // Count + 1 keeps isTutorialFinished true and keeps every later index check past the
            // end.
            StaticValue.tutorialIndex = levelManager.tutorialData.Count + 1;
            currentTutorial = tutorial.NONE;
            unlockAllHud();
            
            gStory.SetActive(false);
            return;
        }
        // Past the last entry there is nothing to run, so the HUD is restored.
        if (StaticValue.tutorialIndex >= levelManager.tutorialData.Count)
        {
            currentTutorial = tutorial.NONE;
            unlockAllHud();
            return;
        }
        currentTutorial = levelManager.tutorialData[StaticValue.tutorialIndex].tutorialname;
        Debug.Log("Check :: startTutorial :: " + currentTutorial + " indexx :: " + StaticValue.tutorialIndex);
        lockAllHud();
        // The delay comes from getTutorialDelay, which also refreshes lastTutorial; for example,
        // it is 2 seconds when the previous entry was unlock5thPlot.
        Invoke(currentTutorial.ToString(), getTutorialDelay());
        canSkip = true;
    }

    /// <summary>
    /// Brings the message panel in. When the previous entry was a real step and no step is running
    /// now, the character's entry animation plays first and the panel follows 0.5 seconds later.
    /// Otherwise the panel's in-trigger fires only if its animator is idle in "New State", and
    /// typing starts after 0.1 seconds.
    /// </summary>
    void showMessage()
    {
        gTutorialMessage.SetActive(true);
        if (lastTutorial != tutorial.NONE && currentTutorial == tutorial.NONE)
        {
            chintaAnim.AnimationState.SetAnimation(0, "InAnim", false);
            Invoke("playMSgAnim", 0.5f);
        }
        else if (lastTutorial != tutorial.NONE && msgAnimator.GetCurrentAnimatorStateInfo(0).IsName("New State") && currentTutorial == tutorial.NONE)
        {
            chintaAnim.AnimationState.SetAnimation(0, "InAnim", false);
            Invoke("playMSgAnim", 0.5f);
        }
        else
        {
            if (msgAnimator.GetCurrentAnimatorStateInfo(0).IsName("New State"))
            {
                msgAnimator.SetTrigger("MsgIn");
            }
            Invoke("playMSg", 0.1f);
        }        
    }

    void playMSgAnim()
    {
        msgAnimator.SetTrigger("MsgIn");
        Invoke("playMSg", 0.1f);
    }

    /// <summary>
    /// Picks the character animation for the current ID, then types either the fallback pump text
    /// or the step's message. The coroutine handle is kept so that stopTyping can cut it short.
    /// </summary>
    void playMSg()
    {                
        playChintaAnim();
        if (bPumpStatus)
        {
            typingEffect = StartCoroutine(type("Not to Worry! you can activate the pump later on."));
        }
        else
        {
            typingEffect = StartCoroutine(type(getCurrentTutorialMsg()));
        }
    }

    /// <summary>
    /// Types s one character every typingSpeed seconds; with the default 0.03, a 40-character
    /// message takes about 1.2 seconds. Finishing resets the pump flag and re-enables skipping.
    /// </summary>
    IEnumerator type(string s)
    {
        tTutorialMessage.text = string.Empty;
        char[] ch = s.ToCharArray();
        bIsTyping = true;
        foreach (char c in ch)
        {
            tTutorialMessage.text += c;
            yield return new WaitForSeconds(typingSpeed);
        }
        bIsTyping = false;
        bPumpStatus = false;
        canSkip = true;
    }

    /// <summary>
    /// Ends typing at once and shows the full text, choosing the same message that playMSg would
    /// have typed.
    /// </summary>
    void stopTyping()
    {
        StopCoroutine(typingEffect);
        tTutorialMessage.text = string.Empty;
        if (bPumpStatus)
        {
            tTutorialMessage.text = "Not to Worry! you can activate the pump later on.";
            bPumpStatus = false;
        }
        else
        {
            tTutorialMessage.text = getCurrentTutorialMsg();
        }
        bIsTyping = false;
        canSkip = true;
    }

    /// <summary>
    /// Shows the target with progress arguments 1 and 0, brings the first tile forward and places
    /// the hand at anchor 0; onPlotUnlock(1) advances the step.
    /// </summary>
    void unlockFirstPlot()
    {
        targetMsg.show(getCurrentTutorialMsg());
        targetMsg.setProgress(1, 0);
        gTutorialBlackScreen.SetActive(true);
        // Setting z to -2 brings the tile forward; setDefaultPositions restores its -0.1 on the
        // next startTutorial.
        gTile1.transform.localPosition = new Vector3(gTile1.transform.localPosition.x, gTile1.transform.localPosition.y, -2);
        gGameHandObject.SetActive(true);
        gGameHandObject.transform.position = new Vector3(positions[0].position.x, positions[0].position.y, -5);
    }

    /// <summary>
    /// If the coin total already meets collectCoins[0], the step is passed at once through
    /// onNextButton. That call is accepted because startTutorial set canSkip right after scheduling
    /// this method. Otherwise the target, the progress bar and the hand on anchor 0 are shown, and
    /// isCollectionTutorial reports the threshold later.
    /// </summary>
    void collect15Conins()
    {
        if (StaticValue.totalCoins >= collectCoins[0])
        {
            onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[0] + "Coins");
        }
        else
        {
            targetMsg.show(getCurrentTutorialMsg());
            updateCoinsProgressbar();
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[0].position.x, positions[0].position.y, -5);
        }
    }

    /// <summary>
    /// Three-phase step. Phase 0 is skipped when the first coin upgrade entry is not the potato
    /// plot; otherwise the upgrade button is highlighted and the game hand points at it.
    /// onUpgradeHouseClick moves to phase 1, where the UI hand points at (-130, 0). Phase 2 points
    /// it at (293, 120) and logs the purchase event.
    /// </summary>
    void potatoAutomation()
    {
        if (UIControl.Instance.levelManager.coinUpgradeData[0].plotName != "Potato" && iTutoPhase == 0)
        {
            onNextButton();
            return;
        }
        if (iTutoPhase == 0)
        {
            targetMsg.show(getCurrentTutorialMsg());
            gTutorialBlackScreen.SetActive(true);
            gUpgradeButton.localPosition = new Vector3(gUpgradeButton.localPosition.x, gUpgradeButton.localPosition.y, -2);
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[1].position.x, positions[1].position.y, -5);
            gGameHandObject.transform.localEulerAngles = positions[1].transform.localEulerAngles;
        }
        if (iTutoPhase == 1)
        {
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-130, 0);
        }
        if (iTutoPhase == 2)
        {
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(293, 120);
            meAnalyticsController.instance.setTutorialEvent("Buy_potatoAutomation");
        }
    }

    /// <summary>
    /// Same pattern as collect15Conins, using collectCoins[1].
    /// </summary>
    void collect30Conins()
    {
        if (StaticValue.totalCoins >= collectCoins[1])
        {
            onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[1] + "Coins");
        }
        else
        {
            targetMsg.show(getCurrentTutorialMsg());
            updateCoinsProgressbar();
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[0].position.x, positions[0].position.y, -5);
        }
    }

    /// <summary>
    /// Phase 0 highlights the plant button and shows the hand there after 0.5 seconds.
    /// onPlantButtonClick moves to phase 1, which highlights the plant tile and shows the hand
    /// after 1.2 seconds. planting() advances the target bar while this step is current.
    /// </summary>
    void plant10Seeds()
    {
        targetMsg.show(getCurrentTutorialMsg());
        targetMsg.setProgress(5, 0);
        if (iTutoPhase == 0)
        {
            gTutorialBlackScreen.SetActive(true);
            gPlantButton.localPosition = new Vector3(gPlantButton.localPosition.x, gPlantButton.localPosition.y, -2);
            StartCoroutine(invokeHandOnPosition(2,0.5f));
        }
        else if (iTutoPhase == 1)
        {
            gTutorialBlackScreen.SetActive(true);
            gPlantTile1.localPosition = new Vector3(gPlantTile1.localPosition.x, gPlantTile1.localPosition.y, -2);
            StartCoroutine(invokeHandOnPosition(3, 1.2f));
        }
    }

    /// <summary>
    /// Opens the name screen; nothing in this method advances the index.
    /// </summary>
    void getUserName()
    {
        gNameSelectScreen.SetActive(true);
    }

    /// <summary>
    /// Passes straight on if plant mode is already off. Otherwise it points the hand at the plant
    /// button, and onPlantButtonClick advances the step when that button is pressed.
    /// </summary>
    void exitPlantMode()
    {
        if (!UIControl.Instance.isPlantModeActive)
        {
            onNextButton();
            return;
        }
        gTutorialBlackScreen.SetActive(true);
        gPlantButton.localPosition = new Vector3(gPlantButton.localPosition.x, gPlantButton.localPosition.y, -2);
        gGameHandObject.SetActive(true);
        gGameHandObject.transform.position = new Vector3(positions[2].position.x, positions[2].position.y, -5);
        gGameHandObject.transform.localEulerAngles = positions[2].transform.localEulerAngles;
    }

    /// <summary>
    /// Like the earlier collection steps but with collectCoins[2], and it also shows the tip and
    /// sets the hand's rotation from anchor 0.
    /// </summary>
    void collect150Coins()
    {
        if (StaticValue.totalCoins >= collectCoins[2])
        {
            onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[2] + "Coins");
        }
        else
        {
            targetMsg.show(getCurrentTutorialMsg());
            gTip.SetActive(true);
            updateCoinsProgressbar();
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[0].position.x, positions[0].position.y, -5);
            gGameHandObject.transform.localEulerAngles = positions[0].transform.localEulerAngles;
        }
    }

    /// <summary>
    /// Highlights the second tile at z -2 with the hand at anchor 4; onPlotUnlock(2) advances the
    /// step.
    /// </summary>
    void unlockSecondPlot()
    {
        targetMsg.show(getCurrentTutorialMsg());
        targetMsg.setProgress(2, 1);
        gTutorialBlackScreen.SetActive(true);
        gTile2.transform.localPosition = new Vector3(gTile2.transform.localPosition.x, gTile2.transform.localPosition.y, -2);
        gGameHandObject.SetActive(true);
        gGameHandObject.transform.position = new Vector3(positions[4].position.x, positions[4].position.y,-3);
        gGameHandObject.transform.localEulerAngles = positions[4].transform.localEulerAngles;
    }

    /// <summary>
    /// The hand appears on the pump anchor after 0.7 seconds. If the pump's ad fails,
    /// pumpITupAdFail moves on with the fallback text.
    /// </summary>
    void pumpItUp()
    {
        gTutorialBlackScreen.SetActive(true);
        gPumpButton.localPosition = new Vector3(gPumpButton.localPosition.x, gPumpButton.localPosition.y, -2);
        StartCoroutine(invokeHandOnPosition(5,0.7f));
        targetMsg.show(getCurrentTutorialMsg());
    }

    /// <summary>
    /// Uses collectCoins[3]; no hand is shown for this threshold.
    /// </summary>
    void collect500Coins()
    {
        if (StaticValue.totalCoins >= collectCoins[3])
        {
            onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[3] + "Coins");
        }
        else
        {
            targetMsg.show(getCurrentTutorialMsg());
            gTip.SetActive(true);
            updateCoinsProgressbar();
        }
    }

    /// <summary>
    /// Brings the third tile to z -2 with the hand at anchor 6; onPlotUnlock(3) advances the step.
    /// </summary>
    void unlock3rdPlot()
    {
        targetMsg.show(getCurrentTutorialMsg());
        targetMsg.setProgress(3, 2);
        gTutorialBlackScreen.SetActive(true);
        gTile3.transform.localPosition = new Vector3(gTile3.transform.localPosition.x, gTile3.transform.localPosition.y, -2);
        gGameHandObject.SetActive(true);
        gGameHandObject.transform.position = new Vector3(positions[6].position.x, positions[6].position.y,-3);
        gGameHandObject.transform.localEulerAngles = positions[6].transform.localEulerAngles;
    }

    /// <summary>
    /// The UI hand is placed on tBonusHandPos and turned 75 degrees; setDefaultPositions turns it
    /// back to 0.
    /// </summary>
    void bonus()
    {
        gTutorialBlackScreen.SetActive(true);
        targetMsg.show(getCurrentTutorialMsg());
        gUIHandObject.SetActive(true);
        gUIHandObject.transform.position = tBonusHandPos.position;
        gUIHandObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 75);
    }

    /// <summary>
    /// Opens the state screen; this method does not advance the index.
    /// </summary>
    void selectState()
    {
        gStateSelectScreen.SetActive(true);
    }

    /// <summary>
    /// Uses collectCoins[4], showing the tip instead of a hand.
    /// </summary>
    void collect2ThCoin()
    {
        if (StaticValue.totalCoins >= collectCoins[4])
        {
            onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[4] + "Coins");
        }
        else
        {
            targetMsg.show(getCurrentTutorialMsg());
            gTip.SetActive(true);
            updateCoinsProgressbar();
        }
    }

    /// <summary>
    /// Mirrors potatoAutomation for the onion plot. It also hides the rainbow button, which
    /// onNextButton shows again when this step is left.
    /// </summary>
    void onionAutomation()
    {
        if (UIControl.Instance.levelManager.coinUpgradeData[0].plotName != "Onion" && iTutoPhase == 0)
        {
            onNextButton();
            return;
        }
        if (iTutoPhase == 0)
        {
            targetMsg.show(getCurrentTutorialMsg());
            gTutorialBlackScreen.SetActive(true);
            UIControl.Instance.rainbowButtonObj.SetActive(false);
            gUpgradeButton.localPosition = new Vector3(gUpgradeButton.localPosition.x, gUpgradeButton.localPosition.y, -2);
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[1].position.x, positions[1].position.y, -5);
            gGameHandObject.transform.localEulerAngles = positions[1].transform.localEulerAngles;
        }
        if (iTutoPhase == 1)
        {
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-130, 0);
        }
        if (iTutoPhase == 2)
        {
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(293, 120);
            meAnalyticsController.instance.setTutorialEvent("Buy_onionAutomation");
        }
    }

    /// <summary>
    /// Progress starts at StaticValue.unlockPlotIndex; onPlotUnlock adds one per unlock and
    /// advances the step when the value reaches five.
    /// </summary>
    void unlock5thPlot()
    {
        targetMsg.show(getCurrentTutorialMsg());
        targetMsg.setProgress(5, StaticValue.unlockPlotIndex);
        gTip.SetActive(true);
    }

    /// <summary>
    /// Phase 0 highlights the train button with the hand at anchor 8. Each onHarvestButton call
    /// adds a phase: phase 1 points the UI hand at (80, -220) and phase 2 shows the harvest hand.
    /// onRupeeCollected ends the step.
    /// </summary>
    void harvest()
    {
        if (iTutoPhase == 0)
        {            
            UIControl.Instance.rainbowButtonObj.SetActive(false);
            gTutorialBlackScreen.SetActive(true);
            gTrainButton.localPosition = new Vector3(gTrainButton.localPosition.x, gTrainButton.localPosition.y, -2);
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[8].position.x, positions[8].position.y, -5);
            bIsHarvetTutorial = false;
        }
        if (iTutoPhase == 1)
        {
            meAnalyticsController.instance.setTutorialEvent("Tap_on_Train");
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, -220);
        }
        if (iTutoPhase == 2)
        {
            gHarvestHAndObject.SetActive(true);
        }
    }

    /// <summary>
    /// Skipped when the first karma upgrade is not AllProfit. The phases follow the same
    /// upgrade-button flow as the automation steps, with the UI hand at (50, -80) in phase 1.
    /// </summary>
    void rupeeUpgrade()
    {
        if (UIControl.Instance.levelManager.karmaUpgradeData[0].karmaReward != LevelManager.KarmaReward.AllProfit && iTutoPhase == 0)
        {
            onNextButton();
            return;
        }
        targetMsg.show(getCurrentTutorialMsg());
        if (iTutoPhase == 0)
        {
            gTutorialBlackScreen.SetActive(true);
            gUpgradeButton.localPosition = new Vector3(gUpgradeButton.localPosition.x, gUpgradeButton.localPosition.y, -2);
            gGameHandObject.SetActive(true);
            gGameHandObject.transform.position = new Vector3(positions[1].position.x, positions[1].position.y, -5);
        }
        if (iTutoPhase == 1)
        {
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -80);
        }
        if (iTutoPhase == 2)
        {
            meAnalyticsController.instance.setTutorialEvent("Buy_A_Rupee_Upgrade");
            gUIHandObject.SetActive(true);
            gUIHandObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(293, 120);
        }
    }

    /// <summary>
    /// Builds the step text from tutorialData. Entries at indices 12 and 24 get the player's name
    /// and a comma in front, and index 35 gets a closing phrase with the name. For example, index
    /// 12 with info "Hi" and name N gives "N,Hi", with no space after the comma.
    /// </summary>
    string getCurrentTutorialMsg()
    {
        string prefix = string.Empty;
        if(StaticValue.tutorialIndex == 12 || StaticValue.tutorialIndex == 24)
        {
            prefix = StaticValue.userName + ",";
        }
        if(StaticValue.tutorialIndex == 35)
        {
            prefix = "Thats it " + StaticValue.userName + ", ";
        }
        return prefix + levelManager.tutorialData[StaticValue.tutorialIndex].tutorialInfo;
    }

    /// <summary>
    /// Central advance. In town mode the call is forwarded and nothing here changes. Otherwise one
    /// tap is taken per canSkip window: if typing is running the tap only completes the text. Else
    /// the index moves up, the phase resets, and the next step starts either at once or after the
    /// message and character exit animations.
    /// </summary>
    public void onNextButton()
    {
        if (StaticValue.isTownActiveBool)
        {
            TownTutorial.instance.onNextButton();
            return;
        }
        if (canSkip)
        {
            canSkip = false;
            if (bIsTyping)
            {
                stopTyping();
                return;
            }
            // These steps hid the rainbow button, so it is shown again when they are left.
            if(currentTutorial == tutorial.onionAutomation || currentTutorial == tutorial.rupeeUpgrade)
            {
                UIControl.Instance.rainbowButtonObj.SetActive(true);
            }
            StaticValue.tutorialIndex++;
            iTutoPhase = 0;
            // At the end of the list, or when moving from a NONE entry to a real step, the panel
            // exits and chintaOutAnim restarts the tutorial 0.5 seconds later. At the end, that
            // later startTutorial is what unlocks the HUD.
            if (isTutorialFinished()){
                msgAnimator.SetTrigger("MsgOut");
                Invoke("chintaOutAnim", 0.1f);
            }else if (currentTutorial == tutorial.NONE && levelManager.tutorialData[StaticValue.tutorialIndex].tutorialname != tutorial.NONE) {
                msgAnimator.SetTrigger("MsgOut");
                Invoke("chintaOutAnim",0.1f);
            }else
                startTutorial();

            // Completion reward: it runs on the tap that moves the index past the last entry,
            // adding 50 gems and playing the fly-in effect.
            if (StaticValue.tutorialIndex >= levelManager.tutorialData.Count)
            {
                unlockAllHud();
                UIControl.Instance.rainbowButtonObj.SetActive(false);                
                StartCoroutine(CreateGems());
                StartCoroutine(MoveGems());
                StaticValue.totalGems += 50;
            }
        }
    }

    /// <summary>
    /// Spawns five gem effects 0.1 seconds apart. Each is parked at speed 0 at a random point
    /// within 0.3 units of gemLoc in x and y, aimed at the gem HUD image.
    /// </summary>
    IEnumerator CreateGems()
    {
        for (int i = 0; i < 5; i++)
        {
            Debug.Log("create xp effect...");
            Vector2 pos = new Vector2(gemLoc.position.x, gemLoc.position.y);
            GameObject gem = Instantiate(gemsEffPref, new Vector3(0, 0, 0), Quaternion.identity);
            gem.transform.parent = UIControl.Instance.transform;
            gem.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
            gem.GetComponent<UIFlyToPos>().flySpeed = 0;
            gem.GetComponent<UIFlyToPos>().FlyToPos(new Vector2(UnityEngine.Random.Range(pos.x - 0.3f, pos.x + 0.3f), UnityEngine.Random.Range(pos.y - 0.3f, pos.y + 0.3f)), gemsHUDImg.gameObject);
            gemEffList.Add(gem);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Started in the same frame as CreateGems, it waits 0.5 seconds and then 0.1 more, so by 0.6
    /// seconds all five gems, created from 0 to 0.4 seconds, exist. Each gem is then released at
    /// speed 20, one every 0.1 seconds, with a gem HUD refresh each time. The count is read as the
    /// loop runs, so a slower CreateGems would leave later gems parked.
    /// </summary>
    IEnumerator MoveGems()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < gemEffList.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            gemEffList[i].GetComponent<UIFlyToPos>().flySpeed = 20.0f;
            UIControl.Instance.UpdateGems();
        }
    }

    /// <summary>
    /// Plays the character exit and schedules startTutorial 0.5 seconds later, after the animation.
    /// </summary>
    void chintaOutAnim()
    {
        chintaAnim.AnimationState.SetAnimation(0, "OutAnim", false);
        Invoke("startTutorial", 0.5f);
    }

    /// <summary>
    /// Resets every overlay element. startTutorial calls it first each time, so phases do not leave
    /// stale hands or raised buttons behind.
    /// </summary>
    void closeAll()
    {
        gGameHandObject.SetActive(false);
        gHarvestHAndObject.SetActive(false);
        gUIHandObject.SetActive(false);
        gTutorialMessage.SetActive(false);
        gTutorialBlackScreen.SetActive(false);
        gTip.SetActive(false);
        targetMsg.hide();
        setDefaultPositions();
        foreach (GameObject obj in icons)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Restores z to 0 for the buttons and to distinct small offsets (-0.1, -0.08 and -0.06) for
    /// the tiles, and clears the UI hand rotation set by bonus.
    /// </summary>
    public void setDefaultPositions()
    {
        gTrainButton.localPosition = new Vector3(gTrainButton.localPosition.x, gTrainButton.localPosition.y, 0);
        gUpgradeButton.localPosition = new Vector3(gUpgradeButton.localPosition.x, gUpgradeButton.localPosition.y, 0);
        gPumpButton.localPosition = new Vector3(gPumpButton.localPosition.x, gPumpButton.localPosition.y, 0);
        gPlantButton.localPosition = new Vector3(gPlantButton.localPosition.x, gPlantButton.localPosition.y, 0);
        gTile1.transform.localPosition = new Vector3(gTile1.transform.localPosition.x, gTile1.transform.localPosition.y, -0.1f);
        gTile2.transform.localPosition = new Vector3(gTile2.transform.localPosition.x, gTile2.transform.localPosition.y, -0.08f);
        gTile3.transform.localPosition = new Vector3(gTile3.transform.localPosition.x, gTile3.transform.localPosition.y, -0.06f);
        gUIHandObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
    }

    public bool isTutorialFinished()
    {
        if (StaticValue.tutorialIndex >= levelManager.tutorialData.Count)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Refreshes the coin bar, then returns true when the running step is a collection step whose
    /// threshold the coin total has reached, logging that step's analytics event. Any other step
    /// returns false.
    /// </summary>
    public bool isCollectionTutorial()
    {
        updateCoinsProgressbar();
        if (StaticValue.totalCoins >= collectCoins[0] && currentTutorial == tutorial.collect15Conins)
        {
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[0] + "Coins");
            return true;
        }
        else if (StaticValue.totalCoins >= collectCoins[1] && currentTutorial == tutorial.collect30Conins)
        {
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[1] + "Coins");
            return true;
        }
        else if (StaticValue.totalCoins >= collectCoins[2] && currentTutorial == tutorial.collect150Coins)
        {
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[2] + "Coins");
            return true;
        }
        else if (StaticValue.totalCoins >= collectCoins[3] && currentTutorial == tutorial.collect500Coins)
        {
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[3] + "Coins");
            return true;
        }
        else if (StaticValue.totalCoins >= collectCoins[4] && currentTutorial == tutorial.collect2ThCoin)
        {
            meAnalyticsController.instance.setTutorialEvent("Collect" + collectCoins[4] + "Coins");
            return true;
        }
        return false;
    }

    /// <summary>
    /// During plant10Seeds phase 0, the plant button moves to phase 1. During exitPlantMode it
    /// advances the index directly rather than through onNextButton, bypassing canSkip and the
    /// completion reward check, and drops the plant tile back to z -1.
    /// </summary>
    public void onPlantButtonClick()
    {
        if (currentTutorial == tutorial.plant10Seeds && iTutoPhase == 0)
        {
            iTutoPhase = 1;
            startTutorial();
            meAnalyticsController.instance.setTutorialEvent("Tap_on_Plough");
        }
        else if (currentTutorial == tutorial.exitPlantMode)
        {
            StaticValue.tutorialIndex++;
            gPlantTile1.localPosition = new Vector3(gPlantTile1.localPosition.x, gPlantTile1.localPosition.y, -1);
            startTutorial();
        }
    }

    /// <summary>
    /// The coin bar refresh only changes anything during a collection step.
    /// </summary>
    public void planting()
    {
        if (currentTutorial == tutorial.plant10Seeds)
        {
            targetMsg.updateProgress();
        }
        updateCoinsProgressbar();
    }

    /// <summary>
    /// Plots 1 to 3 each complete only their own step. The index moves now, but the next step
    /// starts 0.5 seconds later, so the analytics call still reads the finished step from
    /// currentTutorial.
    /// </summary>
    public void onPlotUnlock(int plotnumber)
    {
        if (plotnumber == 1 && currentTutorial == tutorial.unlockFirstPlot)
        {
            StaticValue.tutorialIndex++;
            targetMsg.setProgress(plotnumber);
            Invoke("startTutorial", 0.5f);
            meAnalyticsController.instance.setTutorialEvent(currentTutorial.ToString());
            if (plotnumber == 1)
            {
                meAnalyticsController.instance.setArena("Village");
            }
        }
        else if (plotnumber == 2 && currentTutorial == tutorial.unlockSecondPlot)
        {
            StaticValue.tutorialIndex++;
            targetMsg.setProgress(plotnumber);
            Invoke("startTutorial", 0.5f);
            meAnalyticsController.instance.setTutorialEvent(currentTutorial.ToString());
            
        }
        else if (plotnumber == 3 && currentTutorial == tutorial.unlock3rdPlot)
        {
            StaticValue.tutorialIndex++;
            targetMsg.setProgress(plotnumber);
            Invoke("startTutorial", 0.5f);
            meAnalyticsController.instance.setTutorialEvent(currentTutorial.ToString());
        }
        // Each unlock during unlock5thPlot adds one to the bar, and at 5 the step advances. For
        // example, a bar at 3 becomes 4 and waits; the next unlock makes it 5 and schedules the
        // next step.
        if(currentTutorial == tutorial.unlock5thPlot)
        {
            targetMsg.setProgress(5, (int)targetMsg.sProgress.value + 1);
            if(targetMsg.sProgress.value == 5)
            {
                StaticValue.tutorialIndex++;
                bIsHarvetTutorial = true;
                Invoke("startTutorial", 0.5f);
            }
            meAnalyticsController.instance.setTutorialEvent("Plot_Unlocked_" + targetMsg.sProgress.value);
        }
    }

    /// <summary>
    /// Marks the pump fallback message and advances as if the player had tapped next; this still
    /// needs canSkip to be set.
    /// </summary>
    public void pumpITupAdFail()
    {
        bPumpStatus = true;
        onNextButton();
    }

    /// <summary>
    /// Each press during harvest advances the phase and redraws the step.
    /// </summary>
    public void onHarvestButton()
    {
        if (currentTutorial == tutorial.harvest)
        {
            iTutoPhase++;
            startTutorial();           
        }
    }

    /// <summary>
    /// Guards the lookup once the list is finished. The check reads the data entry at the index,
    /// not currentTutorial.
    /// </summary>
    public void onRupeeCollected()
    {
        if(StaticValue.tutorialIndex >= levelManager.tutorialData.Count)
        {
            currentTutorial = tutorial.NONE;
            return;
        }
        if (levelManager.tutorialData[StaticValue.tutorialIndex].tutorialname == tutorial.harvest)
        {
            onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Rupee_Gained_In_Tutorial");
        }
    }

    /// <summary>
    /// The first upgrade-house tap in any of the three upgrade steps moves that step to phase 1 and
    /// logs the same event.
    /// </summary>
    public void onUpgradeHouseClick()
    {
        if(!isTutorialFinished())
        {
            if (currentTutorial == tutorial.potatoAutomation)
            {
                iTutoPhase = 1;
                startTutorial();
                meAnalyticsController.instance.setTutorialEvent("Tap_on_Upgrade_House");
            }
            else if (currentTutorial == tutorial.onionAutomation)
            {
                iTutoPhase = 1;
                startTutorial();
                meAnalyticsController.instance.setTutorialEvent("Tap_on_Upgrade_House");
            }
            else if (currentTutorial == tutorial.rupeeUpgrade)
            {
                iTutoPhase = 1;
                startTutorial();
                meAnalyticsController.instance.setTutorialEvent("Tap_on_Upgrade_House");
            }
        }
    }

    /// <summary>
    /// Hides every HUD object except index 1, which stays hidden only when it already is and the XP
    /// level is below 2. Index 4 is shown again once the tutorial index is past 3, and index 0 once
    /// it is past 33. For example, at tutorial index 10 only index 4, and possibly index 1, remain
    /// visible.
    /// </summary>
    public void lockAllHud()
    {
        for (int i = 0; i < lHudObjects.Count; i++)
        {
            if(i == 1)
            {
                if (!lHudObjects[i].activeSelf && xpc.xpLevel < 2)
                    lHudObjects[i].SetActive(false);
                else
                    lHudObjects[i].SetActive(true);
                continue;
            }            
            lHudObjects[i].SetActive(false);
        }
        if(StaticValue.tutorialIndex > 3)
        {
            lHudObjects[4].SetActive(true);
        }
        if(StaticValue.tutorialIndex > 33)
        {
            lHudObjects[0].SetActive(true);
        }
    }

    /// <summary>
    /// Shows every HUD object and enables the Animator on index 3, which must have one.
    /// </summary>
    void unlockAllHud()
    {
        for (int i = 0; i < lHudObjects.Count; i++)
        {
            lHudObjects[i].SetActive(true);
        }
        lHudObjects[3].GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Sets the bar maximum to the running collection step's threshold and refreshes it; other
    /// steps leave the bar alone.
    /// </summary>
    void updateCoinsProgressbar()
    {
        switch (currentTutorial)
        {
            case tutorial.collect15Conins:
                targetMsg.sProgress.maxValue = collectCoins[0];
                targetMsg.setProgress();
                break;

            case tutorial.collect30Conins:
                targetMsg.sProgress.maxValue = collectCoins[1];
                targetMsg.setProgress();
                break;

            case tutorial.collect150Coins:
                targetMsg.sProgress.maxValue = collectCoins[2];
                targetMsg.setProgress();
                break;

            case tutorial.collect500Coins:
                targetMsg.sProgress.maxValue = collectCoins[3];
                targetMsg.setProgress();
                break;

            case tutorial.collect2ThCoin:
                targetMsg.sProgress.maxValue = collectCoins[4];
                targetMsg.setProgress();
                break;
        }
    }

    /// <summary>
    /// Delay before the step method is invoked. The previous data entry sets lastTutorial, and
    /// after unlock5thPlot the delay is 2 seconds. Automation steps override this with 0.5, 0.8 or
    /// 0.5 seconds for phases 0, 1 and 2, so potatoAutomation phase 0 following unlock5thPlot still
    /// gets 0.5. Everything else gets 0.
    /// </summary>
    float getTutorialDelay()
    {
        float delayTime = 0;
        if (StaticValue.tutorialIndex != 0)
        {
            lastTutorial = levelManager.tutorialData[StaticValue.tutorialIndex - 1].tutorialname;
        }
        switch (lastTutorial)
        {
            case tutorial.unlock5thPlot:                
                delayTime = 2;
                break;

            default:
                break;
        }

        if (currentTutorial == tutorial.potatoAutomation || currentTutorial == tutorial.onionAutomation)
        {
            if (iTutoPhase == 0)
            {
                delayTime = 0.5f;
            }
            else if (iTutoPhase == 1)
            {
                delayTime = 0.8f;
            }
            else if (iTutoPhase == 2)
            {
                delayTime = 0.5f;
            }
        }

        return delayTime;
    }

    /// <summary>
    /// Waits, then shows the game hand at the given anchor with the anchor's rotation, using z -5.
    /// </summary>
    IEnumerator invokeHandOnPosition(int posIndex, float delay)
    {
        yield return new WaitForSeconds(delay);
        gGameHandObject.SetActive(true);
        gGameHandObject.transform.position = new Vector3(positions[posIndex].position.x, positions[posIndex].position.y, -5);
        gGameHandObject.transform.localEulerAngles = positions[posIndex].transform.localEulerAngles;
    }

    /// <summary>
    /// True during the three upgrade steps, for callers that restrict other buttons.
    /// </summary>
    public bool canLockButtons()
    {
        if (currentTutorial == tutorial.potatoAutomation || currentTutorial == tutorial.onionAutomation || currentTutorial == tutorial.rupeeUpgrade)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The close button stays locked in the upgrade steps until phase 2.
    /// </summary>
    public bool canLockCloseButton()
    {
        if(currentTutorial == tutorial.potatoAutomation || currentTutorial == tutorial.onionAutomation || currentTutorial == tutorial.rupeeUpgrade)
        {
            if(iTutoPhase != 2)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses a looping character animation from the step's tutorialID rather than its index; IDs
    /// not listed keep whatever animation is already playing. Three of the generic IDs also show an
    /// icon, which closeAll hides on the next step.
    /// </summary>
    public void playChintaAnim()
    {
        int tutorialId = levelManager.tutorialData[StaticValue.tutorialIndex].tutorialID;
        if (tutorialId == 10 || tutorialId == 21)
        {
            chintaAnim.AnimationState.SetAnimation(0, "QustionAnim", true);
        }
        else if (tutorialId == 33)
        {
            chintaAnim.AnimationState.SetAnimation(0, "RupeeAnim", true);
        }
        else if (tutorialId == 37)
        {
            chintaAnim.AnimationState.SetAnimation(0, "JeamsAnim", true);
        }
        else if(tutorialId == 5 || tutorialId == 8 || tutorialId == 16 || tutorialId == 18 || tutorialId == 23 || tutorialId == 26 || tutorialId == 30 || tutorialId == 31 || tutorialId == 36)
        {
            chintaAnim.AnimationState.SetAnimation(0, "GenericAnim", true);
            if(tutorialId == 16)
            {
                icons[0].SetActive(true);
            }
            if(tutorialId == 23)
            {
                icons[1].SetActive(true);
            }
            if(tutorialId == 26)
            {
                icons[2].SetActive(true);
            }
        }
    }

    /// <summary>
    /// One-shot story screen: the finished flag is set as soon as the screen is shown, so later
    /// calls return at once. It hides the HUD as well as the XP, settings and transition objects.
    /// </summary>
    public void startStory()
    {
        if (StaticValue.bIsStoryFinished)
            return;

        gStory.SetActive(true);
        lockAllHud();
        gXpButton.SetActive(false);
        gSettingButton.SetActive(false);
        gTransitionEffect.SetActive(false);
        StaticValue.bIsStoryFinished = true;
    }

    public void stopStory()
    {
    }
}

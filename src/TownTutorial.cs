/*
 * Runs the town tutorial as a sequence of steps keyed by StaticValue.townTutorialIndex. When
 * enabled in an active town, it runs checkTutorial, which hides everything and then picks the
 * step: index 2 opens the currency popup, indices 4 to 7 show info panels, and other indices type
 * a message. onNextButton either finishes the typing at once or advances the index and runs
 * checkTutorial again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TownTutorial : MonoBehaviour {
   public static TownTutorial instance;

   /// <summary>
   /// True while the type coroutine runs, so onNextButton skips to the full text instead of
   /// advancing.
   /// </summary>
   bool bIsTyping;
   /// <summary>
   /// Kept so stopTyping can stop this exact coroutine.
   /// </summary>
   Coroutine typingEffect;
   public GameObject townTurorial;

   /// <summary>
   /// Indexed directly by townTutorialIndex, so it needs an entry at each index that reaches typing
   /// (0, 1 and 3).
   /// </summary>
   public List<string> msg = new List<string>();
   public GameObject[] info = new GameObject[3];

   private void OnEnable() {
      instance = this;
      if (StaticValue.isTownActiveBool) {
         checkTutorial();
         mePluginManager.instance.unlockTownAchievement();
      }
   }

   void checkTutorial() {
      closeAll();
      Debug.Log("Town Index :: " + StaticValue.townTutorialIndex);
      // Past 7 the tutorial is over; closeAll has already hidden its UI.
      if (StaticValue.townTutorialIndex > 7) {
         return;
      }
      if (StaticValue.townTutorialIndex == 2) {
         UIControl.Instance.currencyChangePopup.SetActive(true);
      } else if (StaticValue.townTutorialIndex > 3) {
         showInfo();
      } else {
         typingEffect = StartCoroutine(type(getCurrentTutorialMsg()));

      }
    }

    IEnumerator type(string s)
   {
        Debug.Log("act " + TutorialController.instance.gTutorialMessage.activeSelf);
      if (!TutorialController.instance.gTutorialMessage.activeSelf) {
            TutorialController.instance.gTutorialMessage.SetActive(true);
                  TutorialController.instance.msgAnimator.SetTrigger("MsgIn");
        }
     
        // Clears the text, then appends one character per typingSpeed wait, e.g. "Hi" shows "H"
        // and then "Hi".
        TutorialController.instance.tTutorialMessage.text = "";
      char[] ch = s.ToCharArray();
        bIsTyping = true;
        foreach (char c in ch)
      {
            TutorialController.instance.tTutorialMessage.text = TutorialController.instance.tTutorialMessage.text + c; 
            yield return new WaitForSeconds(TutorialController.instance.typingSpeed);
      }
        bIsTyping = false;
    }

   void stopTyping() {
        // Shows the whole message at once; clearing bIsTyping makes the next press advance.
        StopCoroutine(typingEffect);
        TutorialController.instance.tTutorialMessage.text = "";
        TutorialController.instance.tTutorialMessage.text = getCurrentTutorialMsg();
        bIsTyping = false;
        Debug.Log("Typeing stop");
   }

   void showInfo() {
         townTurorial.SetActive(true);
         // Example: index 5 gives infoIndex 1, so the plant button is raised and info[1] is shown.
         int infoIndex = StaticValue.townTutorialIndex - 4;
         TutorialController.instance.gTutorialBlackScreen.SetActive(true);
         switch (infoIndex) {
            case 0:
               // Only z changes; setDefaultPositions in closeAll restores it.
               TutorialController.instance.gPumpButton.transform.localPosition = new Vector3(TutorialController.instance.gPumpButton.transform.localPosition.x, TutorialController.instance.gPumpButton.transform.localPosition.y, -2f);
               meAnalyticsController.instance.setArena("Town");
               break;
            case 1:
               TutorialController.instance.gPlantButton.transform.localPosition = new Vector3(TutorialController.instance.gPlantButton.transform.localPosition.x, TutorialController.instance.gPlantButton.transform.localPosition.y, -2f);
               break;
            case 2:
               TutorialController.instance.gUpgradeButton.transform.localPosition = new Vector3(TutorialController.instance.gUpgradeButton.transform.localPosition.x, TutorialController.instance.gUpgradeButton.transform.localPosition.y, -2f);
               break;
         }
         info[StaticValue.townTutorialIndex - 4].SetActive(true);
   }

   public void onNextButton() {
      if (bIsTyping) {
         stopTyping();
      } else if (StaticValue.townTutorialIndex == 1 || StaticValue.townTutorialIndex == 3) {
                  StaticValue.townTutorialIndex++;
                  TutorialController.instance.msgAnimator.SetTrigger("MsgOut");
                  Invoke("checkTutorial", 0.5f);
         } else {
                  StaticValue.townTutorialIndex++;
                  checkTutorial();
         }
    }

    string getCurrentTutorialMsg () {
        return msg[StaticValue.townTutorialIndex];
    }

    void closeAll() {
      TutorialController.instance.gTutorialMessage.SetActive(false);
      townTurorial.SetActive(false);
      for (int i = 0; i < 4; i++) {
         info[i].SetActive(false);
      }
      TutorialController.instance.setDefaultPositions();
      TutorialController.instance.gTutorialBlackScreen.SetActive(false);
   }
}

// The host's `show`: the HUD, each plot, and the active popups with their texts.
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Each section is written only when its object exists, so screens that aren't loaded simply
	/// drop their lines.
	/// </summary>
	public static class Show
	{
		static string On (GameObject g) { return g.activeInHierarchy ? "on" : "off"; }

		public static string Text ()
		{
			var s = new StringBuilder ();
			// The 0.## format prints up to two decimals: 12.5 shows as 12.5, 3 as 3, 1234.567 as
			// 1234.57.
			s.AppendFormat ("HUD: coins {0:0.##} | rupees {1:0.##} | gems {2} | XP level {3} | cards {4}",
				StaticValue.totalCoins, StaticValue.totalKarma, StaticValue.totalGems, StaticValue.xpLevel, StaticValue.unlockCards);
			UIControl ui = UIControl.Instance;
			if (ui != null)
				s.AppendFormat (" | shown: {0} / {1} / {2}", ui.coinTxt.text, ui.karmaTxt.text, ui.gemTxt.text);
			s.AppendLine ();
			LoadGame load = Object.FindObjectOfType<LoadGame> ();
			if (load != null)
				s.AppendFormat ("screen: logo {0}, story {1}, title {2}, splash {3}, HUD {4}", On (load.makeInIndiaLogo), On (load.storyObj),
					On (load.titleObj), On (load.splashScreenObj), load.hudAnimator.enabled ? "on" : "off").AppendLine ();
			TutorialController tc = TutorialController.instance;
			// The tutorial line appears only until the tutorial is finished, adding the message,
			// the target and a hand marker when each is showing.
			if (tc != null && !tc.isTutorialFinished ())
				s.AppendFormat ("tutorial: step {0} {1}{2}{3}{4}", StaticValue.tutorialIndex, tc.currentTutorial,
					tc.gTutorialMessage.activeInHierarchy ? ": " + tc.tTutorialMessage.text : "",
					tc.targetMsg.root.activeInHierarchy ? " | target: " + tc.targetMsg.tInfo.text + " " + tc.targetMsg.tTarget.text : "",
					tc.gGameHandObject.activeInHierarchy || tc.gUIHandObject.activeInHierarchy || tc.gHarvestHAndObject.activeInHierarchy ? " | hand" : "").AppendLine ();
			TownTutorial tt = Object.FindObjectOfType<TownTutorial> ();
			// Shown through step 7; the suffix lists each active info object by index, e.g. " |
			// info 0 | info 2".
			if (tt != null && StaticValue.townTutorialIndex <= 7)
				s.AppendFormat ("town tutorial: step {0}{1}{2}", StaticValue.townTutorialIndex, tc.gTutorialMessage.activeInHierarchy ? ": " + tc.tTutorialMessage.text : "",
					string.Concat (tt.info.Select ((g, i) => g.activeInHierarchy ? " | info " + i : ""))).AppendLine ();
			GameManager gm = Object.FindObjectOfType<GameManager> ();
			if (gm != null)
				foreach (GameObject plot in gm.PlotList) {
					TileManager t = plot.GetComponent<TileManager> ();
					s.AppendFormat ("{0} {1}: {2}, {3}, coins {4:0.##}, plants {5}, {6}", plot.name, t.plotName,
						t.isUnlock ? "unlocked" : "locked", t.isProductionStart ? "producing" : "idle",
						t.generatedCoin, t.plantNumber, t.isAutoCollect ? "auto" : "manual").AppendLine ();
				}
			if (gm != null && ui != null)
				s.AppendFormat ("train {0}, plant mode {1}", On (gm.trainObj), ui.isPlantModeActive ? "on" : "off").AppendLine ();
			if (ui != null)
				foreach (GameObject p in typeof(UIControl).GetFields ().Where (f => f.FieldType == typeof(GameObject) && f.Name.EndsWith ("Popup"))
						.Select (f => (GameObject)f.GetValue (ui)).Distinct ()) {
					if (p == null || !p.activeInHierarchy)
						continue;
					// Only active Text children are read, and whitespace-only texts are dropped.
					string texts = string.Join (" | ", p.GetComponentsInChildren<Text> ().Select (t => t.text).Where (t => t.Trim ().Length > 0));
					s.AppendLine ("popup " + p.name + (texts.Length > 0 ? ": " + texts : ""));
				}
			foreach (plantMilestonePopup m in Object.FindObjectsOfType<plantMilestonePopup> ())
				s.AppendLine ("milestone: " + m.milestoneTxt.text);
			// TrimEnd removes the last line break.
			return s.ToString ().TrimEnd ();
		}
	}
}

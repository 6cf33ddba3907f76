/*
 * Shows a gem reward card. Each time it is enabled, it writes the count into both text meshes,
 * adds gemsCount to StaticValue.totalGems and refreshes the HUD. The first mouse press afterwards
 * plays the "chestCardExit" animation.
 */
using UnityEngine;

public class GemsCardScript : MonoBehaviour
{
    public Animator animator;
    public TextMesh gemsCountTxt;
    public TextMesh gemsCountShadowTxt;
    public int gemsCount;
    public bool runOnce = true;

    void OnEnable()
    {
        runOnce = true;
        gemsCountTxt.text = "" + gemsCount + "x";
        gemsCountShadowTxt.text = "" + gemsCount + "x";
        // Gems are credited on every enable, not once per card object.
        StaticValue.totalGems += gemsCount;
        UIControl.Instance.UpdateGems();
    }

    // Update is called once per frame
    void Update()
    {
        if (!runOnce) {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Cleared so later clicks cannot fire the trigger again until the next enable.
            runOnce = false;
            animator.SetTrigger("chestCardExit");
        }
    }
}

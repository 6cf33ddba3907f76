/*
 * A data-only component holding inspector-assigned plot artwork: lock-state and background sprites
 * plus per-plot records of name, icon and animation prefab. None of its own code reads or changes
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlotSpriteData : MonoBehaviour
{

    [System.Serializable]
    public class PlotData
    {
        public string PlotName;
        public Sprite PlotIcon;
        public GameObject PlotAnimPref;

    }

    public Sprite lockFarmSprite;
    public Sprite unlockFarmSprite;
    public Sprite plotBackgroundSprite;
    public Sprite townPlotBackgroundSprite;

    public List<Sprite> plotBGSpriteList = new List<Sprite>();
    public List<GameObject> plotAnimPrefList = new List<GameObject>();
    public List<PlotData> plotData = new List<PlotData>();
}

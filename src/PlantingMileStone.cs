/*
 * A data-only component holding the milestone list that PlantingControl consumes from the front.
 * Each entry pairs a plant-count threshold with one reward kind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlantingMileStone : MonoBehaviour {

    [Serializable]
    public class PlantMileStone
    {
        public int plantCnt;
        public rewards kReward;
        /// <summary>
        /// On the tap purchase path, the percent taken off the plot's coin timer for a cutTime
        /// reward.
        /// </summary>
        public float cutTime;

        public double plotProfit;
    }

    public enum rewards
    {
        cutTime,
        plotProfit,
        plotProfit3,
        plotProfit4,
        plotProfit5
    }

    public List<PlantMileStone> plantMilestoneList = new List<PlantMileStone>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

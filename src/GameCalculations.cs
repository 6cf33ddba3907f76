/*
 * Holds shared earning math behind a static Instance set in Awake, so callers such as DiscoSystem
 * need Awake to have run first.
 */
using UnityEngine;

public class GameCalculations : MonoBehaviour 
{
	public static GameCalculations Instance;

	void Awake()
	{
		Instance = this;
	}

	public void EarningMultiplier()
	{
		// Above 100 karma, karma times powerfulSeed over 100 becomes the multiplier; at 100 or
		// below, the same value is added as earnOffset and the multiplier stays 1.
		if (StaticValue.totalKarma > 100) {
			StaticValue.earningMultiplier = (StaticValue.totalKarma * StaticValue.powerfulSeed) / 100;
			StaticValue.earnOffset = 0;
		} 
		else {
			StaticValue.earningMultiplier = 1;
			StaticValue.earnOffset = (StaticValue.totalKarma * StaticValue.powerfulSeed) / 100;
		}
	}


	public double RainbowCoinCalculation(double timer, double curTime, double cost) {
        // Share of cost earned after curTime of a cycle lasting timer: cost 100, timer 10 and
        // curTime 4 give 40.
        double neededCoins = (cost / timer) * curTime;

        return neededCoins;
    }
}

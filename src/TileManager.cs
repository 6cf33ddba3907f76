/*
 * Runs one farm tile that earns coins on a repeating timer. Awake caches the shared
 * CurrencyControl and the tile's child objects and hides the coin display. TileInit then sets up
 * clicks and cost labels and, once production has started, builds the farm prefab and name. Update
 * pays out each cycle using this tile's values and global multipliers from StaticValue.
 */
using UnityEngine;

public class TileManager : MonoBehaviour {

	public int plotNumber;
	public float plantNumber;
	public string plotName = "plot name";
	public float timer;
	public float coinGenTimer;

	public int nextCardOffset = 9;

	public double karma;
	public float valA;
	public float valX;

	public double initialEarning;
	public double tileCost;
	public double generatedCoin;
	public double currentEarning;
	public double plotKarma;
	public double plotMultiplier = 1;
	public double plotProfit = 1;
	public double plantMultiplier = 1;
	public double offlineCollectedGold = 0; 
	public double totalGeneratedCoins = 0; 
	public double cardProfit = 0; 

	public bool isUnlock;
	public bool isAutoCollect;
	public bool isTimerRun;
	public bool isProductionStart;
	public bool isTileActive;

	public TextMesh plotCostTxt;
	public TextMesh plotCostShadowTxt;
	public TextMesh generatedCoinTxt;
	public TextMesh generatedCoinShadowTxt;
	public GameObject progressBar;
	public GameObject plotCoin;
	public ProgressBarControl progressBarControl;
	public SpriteRenderer plotSprite;
	public CurrencyControl currencyControl;
	public PlotAnimControl plotAnimControl;
	public GameObject plotObj;
	public Animator foodBoxAnimator;
	public GameObject tileSpriteFB;
	public GameObject tileGrp;

	/// <summary>
	/// Coins per second at the current multipliers, refreshed by PerSecondCoinGen after each
	/// auto-collected cycle.
	/// </summary>
	public double perTimeGenCoin;
	/// <summary>
	/// Offset added to the tile's position in SetTileSprites to index plotData and cardData.
	/// </summary>
	public int plotIndex;


	void Awake ()
	{
		currencyControl = FindObjectOfType<CurrencyControl> ();
		// Requires a ProgressBarControl on this object or a child; its parts stay hidden until an
		// auto-collected cycle completes.
		progressBarControl = transform.GetComponentInChildren<ProgressBarControl> ();
		progressBarControl.pbBG.enabled = false;
		progressBarControl.pbBar.enabled = false;
		progressBarControl.coinIcon.enabled = false;
		progressBarControl.enabled = false;

		tileGrp = transform.FindChild ("tileGrp").gameObject;

		progressBar = transform.FindChild ("tileGrp").transform.FindChild ("ProgressBar").gameObject;
		plotCoin = transform.FindChild ("tileGrp").transform.FindChild ("goldCoin1").gameObject;
		plotCoin.SetActive (false);

		generatedCoinTxt = transform.FindChild ("tileGrp").transform.FindChild ("generatedCoins").GetComponent<TextMesh> ();
		generatedCoinShadowTxt = transform.FindChild ("tileGrp").transform.FindChild ("generatedCoinsShadow").GetComponent<TextMesh> ();
		// Runs last because it uses the text meshes and the ProgressBarControl found above.
		TileCoinDisable ();
	}

	public void TileInit ()
	{
		// A locked tile takes no clicks because its collider is turned off; an unlocked one hides
		// its cost labels instead.
		if (!isUnlock) {
			transform.GetComponent<PolygonCollider2D> ().enabled = false;

		} else {
			plotCostTxt.gameObject.SetActive (false);
			plotCostShadowTxt.gameObject.SetActive (false);
		}

		if (isProductionStart) {
			
			// Once producing, the UnlockPlot component is destroyed and the farm and name are
			// assigned from the object's name.
			Destroy (transform.GetComponent<UnlockPlot> ());
			Debug.Log ("set tile data....................");

			SetTileSprites (transform.gameObject.name, this);

		}
	}

	void Update ()
	{
		if (!isProductionStart)
			return;

		if (!isTimerRun)
			return;
		
		// The payout runs on the first frame that starts with timer at or above coinGenTimer, so
		// with coinGenTimer 3 it comes just after 3 seconds.
		if (timer < coinGenTimer) {
			timer += Time.deltaTime;

		} else {
			// Auto-collect shows the bar, resets the timer and keeps cycling; otherwise the bar is
			// hidden and isTimerRun cleared, so payouts stop until it is set true again.
			if (isAutoCollect) {
				progressBarControl.pbBG.enabled = true;
				progressBarControl.pbBar.enabled = true;
				progressBarControl.coinIcon.enabled = true;
				progressBarControl.enabled = true;
				
				CoinGenerationCalculation ();
				TileCoinEnable ();
				// Both labels show the running total generatedCoin, not just this cycle's amount.
				generatedCoinTxt.text = currencyControl.myCalc (generatedCoin);
				generatedCoinShadowTxt.text = currencyControl.myCalc (generatedCoin);
				plotCoin.SetActive (true);
				timer = 0;
				PerSecondCoinGen ();
			} else {
				progressBarControl.pbBG.enabled = false;
				progressBarControl.pbBar.enabled = false;
				progressBarControl.coinIcon.enabled = true;
				progressBarControl.enabled = false;
				
				CoinGenerationCalculation ();
				TileCoinEnable ();
				generatedCoinTxt.text = currencyControl.myCalc (generatedCoin);
				generatedCoinShadowTxt.text = currencyControl.myCalc (generatedCoin);
				plotCoin.SetActive (true);
				isTimerRun = false;
			}
		}
	}

	public void TileCoinEnable ()
	{
		generatedCoinTxt.gameObject.SetActive (true);
		generatedCoinShadowTxt.gameObject.SetActive (true);
		progressBarControl.coinIcon.gameObject.SetActive (true);
	}

	public void TileCoinDisable ()
	{
		generatedCoinTxt.gameObject.SetActive (false);
		generatedCoinShadowTxt.gameObject.SetActive (false);
		progressBarControl.coinIcon.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the current generatedCoin on both labels without touching the coin icon or timer.
	/// </summary>
	public void UpdatePlotCoins ()
	{
		generatedCoinTxt.gameObject.SetActive (true);
		generatedCoinShadowTxt.gameObject.SetActive (true);

		generatedCoinTxt.text = currencyControl.myCalc (generatedCoin);
		generatedCoinShadowTxt.text = currencyControl.myCalc (generatedCoin);
	}


	/// <summary>
	/// Adds one cycle's payout: (currentEarning + cardProfit) times every plot and global
	/// multiplier, plus earnOffset unscaled; currentEarning 10, cardProfit 2, all multipliers 1 and
	/// earnOffset 0 add 12.
	/// </summary>
	public void CoinGenerationCalculation ()
	{
		generatedCoin += ((currentEarning + cardProfit) * 
			StaticValue.earningMultiplier * StaticValue.allProfit * StaticValue.rainProfit * 
			plotProfit * plantMultiplier * plotMultiplier * StaticValue.gemsProfit + StaticValue.earnOffset);
	}

	void PerSecondCoinGen ()
	{
		// Same payout divided by cycle length: 12 over coinGenTimer 3 gives 4 per second. A
		// coinGenTimer of 0 makes the float reciprocal infinite.
		float pSecValue = 1.0f / coinGenTimer;
		double perTimeCastValue = ((currentEarning + cardProfit) * 
		                          StaticValue.earningMultiplier * StaticValue.allProfit * StaticValue.rainProfit * 
		                          plotProfit * plantMultiplier * plotMultiplier * StaticValue.gemsProfit + StaticValue.earnOffset);
		perTimeGenCoin = perTimeCastValue * pSecValue;

	}


	/// <summary>
	/// Maps the name tileN to index N-1+plotIndex in plotData and cardData, so tile3 with plotIndex
	/// 9 uses 11; other names assign nothing. Sprite and farm go on this tile, the name on tm.
	/// </summary>
	public void SetTileSprites (string objName, TileManager tm)
	{
		PlotSpriteData spriteData = FindObjectOfType<PlotSpriteData> ();
		Debug.Log ("unlock plot index : " + StaticValue.unlockPlotIndex);
		switch (objName) {
		
		case "tile1" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [plotIndex].Name;

			break;
		case "tile2" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [1 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [1 + plotIndex].Name;
	
			break;
		case "tile3" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [2 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [2 + plotIndex].Name;
	
			break;
		case "tile4" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [3 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [3 + plotIndex].Name;

			break;
		case "tile5" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [4 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [4 + plotIndex].Name;

			break;
		case "tile6" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [5 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [5 + plotIndex].Name;

			break;
		case "tile7" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [6 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [6 + plotIndex].Name;

			break;
		case "tile8" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [7 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [7 + plotIndex].Name;

			break;
		case "tile9" :
			plotSprite.sprite = spriteData.plotBGSpriteList [0];
			CreateFarmOnPlot (spriteData.plotData [8 + plotIndex].PlotAnimPref);
			tm.plotName = CardManager.Instance.cardData [8 + plotIndex].Name;

			break;
		}
	}

	/// <summary>
	/// Computed in float: valA 2, totalGeneratedCoins 100, valX 0.5, plotNumber 3 and plantNumber 5
	/// give 2·10 + 1.5 = 21.5.
	/// </summary>
	public void KarmaCalculation ()
	{
		karma = valA * Mathf.Pow ((float)totalGeneratedCoins, valX) + plotNumber * plantNumber / 10;
	}

	void CreateFarmOnPlot (GameObject farmObj)
	{
		// Needs tileGrp from Awake. Parenting comes before localPosition and localScale so both
		// are relative to tileGrp; the prefab must carry a PlotAnimControl, whose unlock animation
		// plays at once.
		GameObject farm = Instantiate (farmObj, new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0));
		farm.transform.parent = tileGrp.transform;
		farm.transform.localPosition = new Vector3 (0, -0.05f, -0.01f);  
		plotObj = farm;
		farm.transform.localScale = new Vector3 (1, 1, 1);

		plotAnimControl = plotObj.GetComponent<PlotAnimControl> ();

		plotAnimControl.UnlockAnimation ();
	}
}

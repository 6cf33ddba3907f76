/*
 * Shows a locked farm plot's unlock price and switches it between locked and unlockable looks as
 * the coin total crosses that price. Start and Init both look up the sibling TileManager,
 * PlotSpriteData and LevelManager, and read the price from LevelManager.tileData by the object's
 * name; Init also writes the price into both cost text meshes. Update compares
 * StaticValue.totalCoins with the price each frame and removes this component once the tile
 * reports it is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockPlot : MonoBehaviour
{
	/// <summary>
	/// Set from tileData by object name; keeps its previous value if the name is not tile1 to
	/// tile9.
	/// </summary>
	public double unlockCost;
	/// <summary>
	/// Records which look is applied, so the sprite, collider and animator changes run only on a
	/// transition, not every frame.
	/// </summary>
	public bool readyToUnlock;

	private TileManager tileManager;
	private PlotSpriteData plotSpriteData;
	private GameObject costText;
	private GameObject costShadowText;
	void Start ()
	{
		costText = transform.FindChild ("tileGrp").transform.FindChild ("cost").gameObject;
		costShadowText = transform.FindChild ("tileGrp").transform.FindChild ("costShadow").gameObject;
		tileManager = transform.GetComponent <TileManager> ();
		plotSpriteData = FindObjectOfType<PlotSpriteData> ();
		LevelManager levelManager = FindObjectOfType<LevelManager>();
		// Names map to zero-based entries: "tile3" reads tileData[2], so tileData needs nine
		// entries for tile9.
		switch (this.transform.gameObject.name)
		{		
		case "tile1":
			unlockCost = levelManager.tileData [0].tileCost;
			break;
		case "tile2":
			unlockCost =levelManager.tileData [1].tileCost;
			break;
		case "tile3":
			unlockCost = levelManager.tileData [2].tileCost;
			break;
		case "tile4":
			unlockCost = levelManager.tileData [3].tileCost;
			break;
		case "tile5":
			unlockCost = levelManager.tileData [4].tileCost;
			break;
		case "tile6":
			unlockCost = levelManager.tileData [5].tileCost;
			break;
		case "tile7":
			unlockCost =levelManager.tileData [6].tileCost;
			break;
		case "tile8":
			unlockCost = levelManager.tileData [7].tileCost;
			break;
		case "tile9":
			unlockCost = levelManager.tileData [8].tileCost;
			break;
		} 
	}
	
	public void Init()
	{
		// Starting from the locked state lets the next Update apply the unlockable look if coins
		// already cover the price.
		readyToUnlock = false;
		Debug.Log("unlock plot cost set here--------------");
		
		costText = transform.FindChild ("tileGrp").transform.FindChild ("cost").gameObject;
		costShadowText = transform.FindChild ("tileGrp").transform.FindChild ("costShadow").gameObject;
		tileManager = transform.GetComponent <TileManager> ();
		plotSpriteData = FindObjectOfType<PlotSpriteData> ();
		LevelManager levelManager = FindObjectOfType<LevelManager>();
		Debug.Log("unlock plot cost set here-------------- "+levelManager.tileData.Count);
		
		switch (this.transform.gameObject.name)
		{		
		case "tile1":
			unlockCost = levelManager.tileData [0].tileCost;
			break;
		case "tile2":
			unlockCost =levelManager.tileData [1].tileCost;
			break;
		case "tile3":
			unlockCost = levelManager.tileData [2].tileCost;
			break;
		case "tile4":
			unlockCost = levelManager.tileData [3].tileCost;
			break;
		case "tile5":
			unlockCost = levelManager.tileData [4].tileCost;
			break;
		case "tile6":
			unlockCost = levelManager.tileData [5].tileCost;
			break;
		case "tile7":
			unlockCost =levelManager.tileData [6].tileCost;
			break;
		case "tile8":
			unlockCost = levelManager.tileData [7].tileCost;
			break;
		case "tile9":
			unlockCost = levelManager.tileData [8].tileCost;
			break;
		}
		// myCalc turns the double price into the displayed string; the same string goes to the
		// cost text and its shadow.
		costText.GetComponent<TextMesh>().text = UIControl.Instance.currencyControl.myCalc (unlockCost);
		costShadowText.GetComponent<TextMesh>().text = UIControl.Instance.currencyControl.myCalc (unlockCost);
	}
	
	void Update ()
	{

		if(tileManager.isUnlock)
		{ 
			// Destroy(this) removes only this component, leaving the tile object in place.
			Destroy(this);
			return;
		}
		// Coins at or above the price enable the collider and start the active animation once;
		// dropping below restores the lock sprite, cost texts and 0.9 scale.
		if (StaticValue.totalCoins >= unlockCost)
		{
			if (readyToUnlock == false)
			{
				readyToUnlock = true;
				
				tileManager.plotSprite.sprite = plotSpriteData.unlockFarmSprite;
				transform.GetComponent <PolygonCollider2D> ().enabled = true;
				tileManager.plotSprite.GetComponent <Animator>().enabled = true;
				tileManager.plotSprite.GetComponent<Animator> ().SetTrigger("tileActiveTrigger");
			}
		}
		else if (readyToUnlock == true)
		{
			readyToUnlock = false;
			
			tileManager.plotSprite.sprite = plotSpriteData.lockFarmSprite;
			costText.SetActive(true);
			costShadowText.SetActive(true);
			transform.GetComponent <PolygonCollider2D> ().enabled = false;
			tileManager.plotSprite.GetComponent <Animator>().enabled = false;
			tileManager.plotSprite.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
		}
	}
}

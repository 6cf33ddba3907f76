/*
 * Builds chest rewards from random rolls and appends them to chestList, whose size is shown on a
 * TextMesh. GetCards sorts the unlocked entries of CardManager.cardData into common, rare and epic
 * ID pools and then calls Unlock_Farm_Card, which draws from those pools, so the pools must be
 * filled first. UnlockFarmCard and SingleFarmCard instead group producing plots from
 * GameManager.PlotList by list position and add plot numbers, three or one at a time, and
 * HarvestChestReward usually delegates to SingleFarmCard. When a roll lands on a rare or epic tier
 * with nothing in it, the method calls itself to roll afresh. chestList is only ever appended to
 * here, so entries build up across calls.
 */
using UnityEngine ;
using System.Collections.Generic ;
using UnityEngine.UI ;

public class ChestSys : MonoBehaviour {

	/// <summary>
	/// Set in Awake. GameManager supplies PlotList, and CardManager supplies cardData and
	/// sillOutCityCardData, which the draw methods read and SingleFarmCard changes.
	/// </summary>
	public GameManager gameManager ;
	public CardManager cardManager ;

	/// <summary>
	/// Shows chestList.Count after UnlockFarmCard, and chestVideoIcon is shown instead when the
	/// list is empty.
	/// </summary>
	public TextMesh chestCountTxt ;
	public GameObject chestVideoIcon ;

	/// <summary>
	/// Reward queue holding card IDs from Unlock_Farm_Card, plot numbers from UnlockFarmCard and
	/// SingleFarmCard, and the fixed values 11 and 10 from GetCards, UnlockFarmCard and
	/// HarvestChestReward.
	/// </summary>
	public List<int> chestList = new List<int>() ;

	/// <summary>
	/// Producing plots grouped by their index in PlotList, rebuilt at the start of UnlockFarmCard
	/// and SingleFarmCard.
	/// </summary>
	public List<GameObject> commonCardList = new List<GameObject>() ;
	public List<GameObject> rareCardList = new List<GameObject>() ;
	public List<GameObject> epicCardList = new List<GameObject>() ;

	/// <summary>
	/// IDs drawn by Unlock_Farm_Card, which GetCards clears so that, unlike chestList, it holds
	/// only the latest draw; tempList is scratch space for a single draw.
	/// </summary>
	public List<int> cardList = new List<int>() ;
	public List<int> tempList = new List<int>() ;

	/// <summary>
	/// Unlocked card IDs by tier, refilled by GetCards and read by Unlock_Farm_Card.
	/// </summary>
	public List<int> commonIDs = new List<int>() ;
	public List<int> rareIDs = new List<int>() ;
	public List<int> epicIDs = new List<int>() ;

	void Awake () {

		// Every draw method reads these managers, so both must be in the scene when this object
		// wakes.
		gameManager = FindObjectOfType<GameManager>() ;
		cardManager = FindObjectOfType<CardManager>() ;

	}

	void OnEnable () {

	}

	public void GetCards () {

		cardList.Clear () ;
		commonIDs.Clear () ;
		rareIDs.Clear () ;
		epicIDs.Clear () ;

		// Tiers come from the ID alone: 1–3 common, 4–6 rare, 7–9 epic, so for example ID 5 goes
		// to rareIDs. IDs above 9 join no pool, and IDs of 0 or below count as common.
		for( int i = 0 ; i < cardManager.cardData.Count ; i++ ){

			if( cardManager.cardData[i].cardLock == false ){

				if( cardManager.cardData[i].cardID <= 3 ){
					commonIDs.Add( cardManager.cardData[i].cardID ) ;
				}

				if( cardManager.cardData[i].cardID > 3 && cardManager.cardData[i].cardID <= 6 ){
					rareIDs.Add (  cardManager.cardData[i].cardID ) ;
				}

				if( cardManager.cardData[i].cardID > 6 && cardManager.cardData[i].cardID <= 9 ){
					epicIDs.Add (  cardManager.cardData[i].cardID ) ;
				}

			}

		}

		Debug.Log ("Available card : " + StaticValue.unlockCards ) ;

		// With fewer than six cards unlocked the chest is always a farm draw; otherwise 30 of the
		// 100 equally likely rolls (0–29) give one.
		if( StaticValue.unlockCards < 6 ){

			Unlock_Farm_Card () ;
		}
		else{

			int rndPercentage = Random.Range ( 0 , 100 ) ;
			if( rndPercentage < 30 ){ // 30% farm card

				Unlock_Farm_Card () ;

			}
			else{

				if( StaticValue.isCityCardActive ){

					int availCards = 0 ;
					// Counts unlocked city cards. With fewer than nine, the value 11 goes to
					// chestList alone and cardList stays untouched; with nine or more, or with
					// city cards inactive, the chest falls back to a farm draw.
					for( int i = 0 ; i < cardManager.sillOutCityCardData.Count ; i++ ){
						if( cardManager.sillOutCityCardData[i].isLock == false ){
							availCards++ ;
						}
					}

					if( availCards < 9 ){
						// get random city card
						Debug.Log ("unique city card...") ;
						chestList.Add ( 11 )  ;
					}
					else{
						Unlock_Farm_Card () ;
					}

				}
				else{
					Unlock_Farm_Card () ;
				}

			}

		}

	}

	/// <summary>
	/// Rolls 0–99: 0–49 gives three commons, 50–79 two commons and a rare, 80–99 one each of
	/// common, rare and epic. The same IDs go to both cardList and chestList.
	/// </summary>
	public void Unlock_Farm_Card () {

		int rnd = Random.Range ( 0 , 100) ;
		if( rnd < 50 ){ // get 3 common card
			
			Debug.Log ("Get common card <----------------------") ;
			for( int i = 0 ; i < 3 ; i++ ){
				// Each draw is independent, so a common can repeat; with commonIDs [1, 3] a result
				// of 3, 3, 1 is possible.
				int r = Random.Range( 0 ,commonIDs.Count ) ;
				cardList.Add (commonIDs[r])  ;
				chestList.Add ( commonIDs[r] )  ;
			}
				
		}
		else if( rnd >= 50 && rnd < 80 ) {  // 2 common and 1 rare 

			// With no unlocked rare, the whole roll is redone, as the epic band does.
			if( rareIDs.Count == 0 ){
				Unlock_Farm_Card () ;
				return ;
			}

			Debug.Log ("Get 2 common , 1 rare card <----------------------") ;
			tempList.Clear () ;
			for( int i = 0 ; i < 2 ; i++ ){
				int r = Random.Range( 0 ,commonIDs.Count ) ;
				tempList.Add (commonIDs[r])  ;
			}

			int ra = Random.Range( 0 ,rareIDs.Count ) ;
			tempList.Add (rareIDs[ra])  ;

			// Drawing without replacement from the three-item tempList places the rare at a random
			// position, for example [2, 2, 5] might come out 5, 2, 2, and every item is used once.
			for( int i = 0 ; i < 3 ; i++ ){
				int r = Random.Range( 0 ,tempList.Count ) ;
				cardList.Add (tempList[r])  ;
				chestList.Add ( tempList[r] )  ;
				tempList.RemoveAt (r) ;
			}

		}
		else{

			// With no epic, every roll of 80–99 is redone, so the final odds become 50/80 = 62.5%
			// three commons and 30/80 = 37.5% the rare mix.
			if( epicIDs.Count == 0 ){
				Unlock_Farm_Card () ;
				return ;
			}

			Debug.Log ("Get 1 common , 1 rare, 1 epic card <----------------------") ;
			tempList.Clear () ;
			int c = Random.Range( 0 , commonIDs.Count ) ;
			tempList.Add (commonIDs[c])  ;

			int ra = Random.Range( 0 ,rareIDs.Count ) ;
			tempList.Add (rareIDs[ra])  ;

			int ep = Random.Range( 0 ,epicIDs.Count ) ;
			tempList.Add (epicIDs[ep])  ;

			for( int i = 0 ; i < 3 ; i++ ){
				int r = Random.Range( 0 ,tempList.Count ) ;
				cardList.Add (tempList[r])  ;
				chestList.Add ( tempList[r] )  ;
				tempList.RemoveAt (r) ;
			}

		}
		
	}

	/// <summary>
	/// Works like Unlock_Farm_Card but draws from producing plots, adds their plotNumber values to
	/// chestList, and then updates the counter. Plots at PlotList indices 0–2 are common, 3–5 rare
	/// and every later one epic, whatever their plotNumber.
	/// </summary>
	public void UnlockFarmCard () {

		commonCardList.Clear () ;
		rareCardList.Clear () ;
		epicCardList.Clear () ;

		Debug.Log ("unlock cards : " + StaticValue.unlockCards ) ;

		for( int i = 0 ; i < gameManager.PlotList.Count ; i++ ){

			TileManager tile = gameManager.PlotList[i].GetComponent<TileManager>() ;

			if( tile.isProductionStart == true ){

				if( i < 3 ){
					commonCardList.Add (gameManager.PlotList[i]) ;
				}
				else if( i >= 3 && i < 6 ){
					rareCardList.Add (gameManager.PlotList[i]) ;
				}
				else{
					epicCardList.Add (gameManager.PlotList[i]) ;
				}

			}

		}

		// With all nine unlocked, 30 rolls in 100 give a farm draw split 50/30/20 by a second
		// roll. The other 70 add 11 only when isCityCardActive is set, and add nothing otherwise.
		if( StaticValue.unlockCards == 9 ){

			Debug.Log ("all plot unlock...") ;

			int rnd = Random.Range(0 ,100) ;
			if( rnd < 30 ){ // 30% farm card

				Debug.Log ("Existing farm cards...") ;
				int r = Random.Range ( 0 , 100) ;

				if( r < 50 ){ // get 3 common card
					// Takes the producing common plots in turn, so with fewer than three one
					// repeats, and with none the roll adds nothing.
					for( int i = 0 ; i < 3 && commonCardList.Count > 0 ; i++ ){
						chestList.Add (commonCardList[i % commonCardList.Count].GetComponent<TileManager>().plotNumber) ;
					}
				}
				else if( r >= 50 && r < 80 ) {  // 2 common and 1 rare 
					if( rareCardList.Count == 0 ){
						// The inner call rebuilds the plot lists, repeats both rolls and updates
						// the counter before this return, so a re-roll can end in the city branch.
						UnlockFarmCard () ;
						return ;
					}
					int ra = Random.Range( 0 ,rareCardList.Count ) ;
					chestList.Add (rareCardList[ra].GetComponent<TileManager>().plotNumber) ;

					for( int i = 0 ; i < 2 ; i++ ){
						int c = Random.Range( 0 ,commonCardList.Count ) ;
						chestList.Add (commonCardList[c].GetComponent<TileManager>().plotNumber) ;
					}
				}
				else{
					
					if( epicCardList.Count == 0 ){
						UnlockFarmCard () ;
						return ;
					}
					int c = Random.Range( 0 ,commonCardList.Count ) ;
					chestList.Add (commonCardList[c].GetComponent<TileManager>().plotNumber) ;

					int ra = Random.Range( 0 ,rareCardList.Count ) ;
					chestList.Add (rareCardList[ra].GetComponent<TileManager>().plotNumber) ;

					int ep = Random.Range( 0 , epicCardList.Count ) ;
					chestList.Add (epicCardList[ep].GetComponent<TileManager>().plotNumber) ;
				}

			}
			else{ // otherwise get city card

				if( StaticValue.isCityCardActive ){

					Debug.Log ("unique city card...") ;
					chestList.Add ( 11 )  ;

				}

			}


		}
		else{

			// Below nine unlocked, 0–69 gives three commons, 70–89 a rare and two commons, and
			// 90–99 one of each tier. These checks run before anything is added, so an empty rare
			// or epic tier redoes the whole method cleanly.
			int rndPercentage = Random.Range (0,100) ;

			if( rndPercentage >= 90 && rndPercentage < 100 ){
				if( epicCardList.Count == 0 ){
					Debug.Log ("===> return from epic list...") ;
					UnlockFarmCard () ;
					return ;
				}
			}
			else if( rndPercentage >= 70 && rndPercentage < 90 ) {
				if( rareCardList.Count == 0 ){
					Debug.Log ("===> return from rare list...") ;
					UnlockFarmCard () ;
					return ;
				}
			}

			if( rndPercentage < 70 ){
				
				Debug.Log ("got 3 common card... " + rndPercentage ) ;

				// Only indices 0–2 feed commonCardList, so it holds zero to three plots. Each
				// nonzero count still yields three entries by repeating the first plot, for
				// example plots A and B give A, A, B, while zero adds nothing.
				if( commonCardList.Count == 3 ){
					chestList.Add (commonCardList[0].GetComponent<TileManager>().plotNumber) ;
					chestList.Add (commonCardList[1].GetComponent<TileManager>().plotNumber) ;
					chestList.Add (commonCardList[2].GetComponent<TileManager>().plotNumber) ;
				}
				else if( commonCardList.Count == 2 ){
					chestList.Add (commonCardList[0].GetComponent<TileManager>().plotNumber) ;
					chestList.Add (commonCardList[0].GetComponent<TileManager>().plotNumber) ;
					chestList.Add (commonCardList[1].GetComponent<TileManager>().plotNumber) ;
				}
				else if( commonCardList.Count == 1 ){
					chestList.Add (commonCardList[0].GetComponent<TileManager>().plotNumber) ;
					chestList.Add (commonCardList[0].GetComponent<TileManager>().plotNumber) ;
					chestList.Add (commonCardList[0].GetComponent<TileManager>().plotNumber) ;
				}
				

			}
			else if( rndPercentage >= 70 && rndPercentage < 90 ) {

				Debug.Log ("got 1 rare and 2 common card... " + rndPercentage ) ;

				int ra = Random.Range( 0 ,rareCardList.Count ) ;
				chestList.Add (rareCardList[ra].GetComponent<TileManager>().plotNumber) ;

				for( int i = 0 ; i < 2 ; i++ ){
					int rnd = Random.Range( 0 , commonCardList.Count ) ;
					chestList.Add (commonCardList[rnd].GetComponent<TileManager>().plotNumber) ;
				}

			}
			else{

				Debug.Log ("got 1 rare, 1 epic, 1 common card... " + rndPercentage) ;
				int c = Random.Range ( 0 , commonCardList.Count ) ;
				chestList.Add (commonCardList[c].GetComponent<TileManager>().plotNumber) ;

				int ra = Random.Range ( 0 , rareCardList.Count ) ;
				chestList.Add (rareCardList[ra].GetComponent<TileManager>().plotNumber) ;

				int e = Random.Range ( 0 , epicCardList.Count ) ;
				chestList.Add (epicCardList[e].GetComponent<TileManager>().plotNumber) ;

			}
		}


		// The counter covers all of chestList, including entries from earlier calls; three earlier
		// entries plus three new ones show 6. The expression string.Empty + Count turns the number
		// into text.
		if( chestList.Count > 0 ){
			chestCountTxt.text = string.Empty + chestList.Count ;
			chestCountTxt.gameObject.SetActive (true) ;
			chestVideoIcon.SetActive (false) ;
		}
		else{
			chestVideoIcon.gameObject.SetActive (true) ;
		}

	}

	/// <summary>
	/// Single-card form of UnlockFarmCard with the same tier grouping and odds, adding one plot
	/// number instead of three and leaving the counter alone.
	/// </summary>
	public void SingleFarmCard () {

		commonCardList.Clear () ;
		rareCardList.Clear () ;
		epicCardList.Clear () ;

		Debug.Log ("single cards : " + StaticValue.unlockCards ) ;

		for( int i = 0 ; i < gameManager.PlotList.Count ; i++ ){

			TileManager tile = gameManager.PlotList[i].GetComponent<TileManager>() ;

			if( tile.isProductionStart == true ){

				if( i < 3 ){
					commonCardList.Add (gameManager.PlotList[i]) ;
				}
				else if( i >= 3 && i < 6 ){
					rareCardList.Add (gameManager.PlotList[i]) ;
				}
				else{
					epicCardList.Add (gameManager.PlotList[i]) ;
				}

			}

		}

		if( StaticValue.unlockCards == 9 ){

			Debug.Log ("all plot unlock...") ;

			int rnd = Random.Range(0 ,100) ;
			if( rnd < 30 ){ // 30% farm card

				Debug.Log ("Existing farm cards...") ;
				int r = Random.Range ( 0 , 100) ;

				if( r < 50 ){
					
					// Unlike the rare and epic bands, an empty common tier adds nothing rather
					// than re-rolling.
					if( commonCardList.Count > 0 ){
						int c = Random.Range ( 0 , commonCardList.Count ) ;
						chestList.Add (commonCardList[c].GetComponent<TileManager>().plotNumber) ;
					}

				}
				else if( r >= 50 && r < 80 ) {

					if( rareCardList.Count == 0 ){
						SingleFarmCard () ;
						return ;
					}
					int ra = Random.Range( 0 ,rareCardList.Count ) ;
					chestList.Add (rareCardList[ra].GetComponent<TileManager>().plotNumber) ;

				}
				else{

					if( epicCardList.Count == 0 ){
						SingleFarmCard () ;
						return ;
					}
					int e = Random.Range ( 0 , epicCardList.Count ) ;
					chestList.Add (epicCardList[e].GetComponent<TileManager>().plotNumber) ;

				}

			}
			else{ // otherwise get city card

				// unlock a random locked city card
				Debug.Log ("unique city card...") ;


				// In this city branch the reward changes CardManager data directly instead of
				// adding to chestList, and isCityCardActive is not checked.
				List<int> tempCityCard = new List<int>() ;

				for( int i = 0 ;i < cardManager.sillOutCityCardData.Count ; i++ ){
					if( cardManager.sillOutCityCardData[i].isLock == true ){
						tempCityCard.Add ( cardManager.sillOutCityCardData[i].cardID )  ;
					}
				}

				// Uses cardID - 1 as an index into sillOutCityCardData, so the city card with id n
				// must sit at index n - 1. For example, id 4 reads index 3. With every city card
				// unlocked there is none to give.
				if( tempCityCard.Count == 0 ){
					return ;
				}
				int g = Random.Range (0 , tempCityCard.Count) ;

				Debug.Log ("got city card -====> " + cardManager.sillOutCityCardData[tempCityCard[g]-1].Name ) ;
				cardManager.sillOutCityCardData[tempCityCard[g]-1].isLock = false ;

			}


		}
		else{

			int rndPercentage = Random.Range (0,100) ;

			if( rndPercentage >= 90 && rndPercentage < 100 ){
				if( epicCardList.Count == 0 ){
					Debug.Log ("===> return from epic list...") ;
					SingleFarmCard () ;
					return ;
				}
			}
			else if( rndPercentage >= 70 && rndPercentage < 90 ) {
				if( rareCardList.Count == 0 ){
					Debug.Log ("===> return from rare list...") ;
					SingleFarmCard () ;
					return ;
				}
			}

			// Each band adds a single plot number from its own tier.
			if( rndPercentage < 70 ){

				Debug.Log ("got 3 common card... " + rndPercentage ) ;
				if( commonCardList.Count > 0 ){
					int c = Random.Range ( 0 , commonCardList.Count ) ;
					chestList.Add (commonCardList[c].GetComponent<TileManager>().plotNumber) ;
				}

			}
			else if( rndPercentage >= 70 && rndPercentage < 90 ) {

				Debug.Log ("got 1 rare and 2 common card... " + rndPercentage ) ;

				int ra = Random.Range ( 0 , rareCardList.Count ) ;
				chestList.Add (rareCardList[ra].GetComponent<TileManager>().plotNumber) ;

			}
			else{

				Debug.Log ("got 1 rare, 1 epic, 1 common card... " + rndPercentage) ;
				int ep = Random.Range ( 0 , epicCardList.Count ) ;
				chestList.Add (epicCardList[ep].GetComponent<TileManager>().plotNumber) ;

			}
		}

	}

	/// <summary>
	/// 80 of the 100 rolls (0–79) call SingleFarmCard, which may itself add nothing, and the other
	/// 20 add the value 10 to chestList.
	/// </summary>
	public void HarvestChestReward () {

		int rnd = Random.Range( 0 , 100 ) ;
		if( rnd < 80 ){
			SingleFarmCard () ;
		}
		else{ // city card
			chestList.Add ( 10) ;
		}

	}

}

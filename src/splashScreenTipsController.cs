/*
 * Shows a random tip from tips and advances the progress slider by elapsed time each frame,
 * indefinitely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class splashScreenTipsController : MonoBehaviour {

	public  Text TipText;
	public Slider progressBar;
	
	public List<string> tips = new List<string>();
	
	void Start(){
		// Int Random.Range excludes the upper bound; tips needs at least one entry.
		int tipIndex = Random.Range (0, tips.Count);

		TipText.text = tips [tipIndex];
		StartCoroutine ("loadProgressBar");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator loadProgressBar(){
		while (true){
			
			progressBar.value += Time.deltaTime;
			
			yield return null;
		}
		
	}
}

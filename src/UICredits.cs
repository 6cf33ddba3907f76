/*
 * Scrolls a credits panel upward at speed units per second, restarting from y = -350 whenever it
 * reaches 700 or starts below -350.
 */
using UnityEngine;

public class UICredits : MonoBehaviour {


	public RectTransform content;
	public float speed;
	bool isactive=false;
	void OnEnable(){
		content.anchoredPosition=new Vector2(0,-350f);
	}

	public void Show()
	{
		isactive = true;
		content.anchoredPosition=new Vector2(0,-350f);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayButtonAudio();
		this.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () 
	{
		// Either bound snaps back to -350, so the text loops; at speed 50 one pass takes 21
		// seconds.
		if(content.anchoredPosition.y >= 700f)
		{
			content.anchoredPosition = new Vector2(0,-350f);
		}
		else if(content.anchoredPosition.y < -350f)
		{
			content.anchoredPosition = new Vector2(0,-350f);
		}
		else
		{
			content.anchoredPosition = new Vector2(0, content.anchoredPosition.y + (speed*Time.deltaTime));
		}
	}
}

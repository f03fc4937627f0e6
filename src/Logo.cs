/*
 * Fades a logo in and out over duration seconds, then shows nextPanel and hides itself; Awake
 * picks quality level 1 for screens under 640 pixels tall, else 2.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
	public UISprite logoSprite;
	
	public GameObject nextPanel;
	
	public float duration = 4f;
	
	private float timer = 0;
	
	private void Awake()
	{
		if(Screen.height < 640)
			QualitySettings.SetQualityLevel(1);
		else
			QualitySettings.SetQualityLevel(2);
	}
	
	void Start ()
	{
		logoSprite.alpha = 0;
	}
	
	void Update ()
	{
		// With duration 4, alpha rises to 1 by 1.2 seconds, holds, then falls from 2.8 seconds,
		// reaching 0 at 3.8.
		if(timer < 1.2f)
		{
			logoSprite.alpha = timer-0.2f;
		}
		else if(timer > (duration - 1.2f))
		{
			logoSprite.alpha = duration-timer-0.2f;
		}
		else
		{
			logoSprite.alpha = 1;
		}
		
		timer += Time.deltaTime;
		
		if(timer > duration)
		{
			NGUITools.SetActive(nextPanel,true);
			NGUITools.SetActive(gameObject,false);
		}
	}
	
}

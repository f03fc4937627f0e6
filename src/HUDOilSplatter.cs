/*
 * Shows a random oil sprite on enable, sets its alpha from friction every frame, and hides itself
 * once friction equals its default.
 */
using UnityEngine;

public class HUDOilSplatter : MonoBehaviour
{
	UISprite sprite;
	
    void Awake()
    {
		sprite = GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		// Integer Random.Range excludes 3, giving suffix 1 or 2.
		sprite.spriteName = "oil_splater_" + Random.Range(1,3);
		sprite.transform.RotateAround(Vector3.forward, Random.Range(0f,180f));
	}
	
	void Update()
	{
		sprite.alpha = 1 - Controls.instance.frictionFactor / (Controls.instance.defaultFrictionFactor - 1);
		if(Controls.instance.frictionFactor == Controls.instance.defaultFrictionFactor) { gameObject.SetActive(false); }
	}
}

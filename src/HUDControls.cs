/*
 * Sets the left and right steering flags on Controls each frame. In the editor it reads the arrow
 * keys; otherwise it uses the last-listed touch lying between 15% and 85% of screen height, which
 * steers left on the left half and right on the right half.
 */
using UnityEngine;

public class HUDControls : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			Controls.instance.SetButtonL(Input.GetKey(KeyCode.LeftArrow));
			Controls.instance.SetButtonR(Input.GetKey(KeyCode.RightArrow));
		}
		else if(Input.touchCount == 0)
		{
			Controls.instance.SetButtonL(false);
			Controls.instance.SetButtonR(false);
		}
		else
		{
			for(int i = Input.touchCount - 1; i >= 0; i--)
			{
				if(Input.touches[i].position.y > 0.15f * Screen.height && Input.touches[i].position.y < 0.85f * Screen.height)
				{
					Controls.instance.SetButtonL(Input.touches[i].position.x < Screen.width/2);
					Controls.instance.SetButtonR(Input.touches[i].position.x > Screen.width/2);
					break;
				}
				// No touch fell inside the band, so both flags clear.
				if(i == 0)
				{
					Controls.instance.SetButtonL(false);
					Controls.instance.SetButtonR(false);
				}
			}
		}
	}
}

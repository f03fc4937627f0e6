/*
 * Closes on a press once one real-time second has passed since it was shown, then activates
 * nextPopup, which chains popups into a sequence.
 */
using UnityEngine;

public class HelpPopup : MonoBehaviour
{
	private const float waitTime = 1f;
	public GameObject nextPopup;
	private float timer;

	private void Start()
	{
		timer = Time.realtimeSinceStartup;
	}

	private void OnEnable()
	{
		timer = Time.realtimeSinceStartup;
	}

	private void OnDisable()
	{
		if (nextPopup != null)
		{
			nextPopup.SetActive(true);
		}
	}

	private void OnPress(bool isDown)
	{
		if (Time.realtimeSinceStartup - timer > waitTime)
		{
			gameObject.SetActive(false);
		}
	}
}

/*
 * Pulses a sprite's alpha from real time, so it keeps blinking while game time is paused.
 */
using UnityEngine;

public class SpriteBlink : MonoBehaviour
{
	public float rate;

	public float offset;

	private float phase;

	private UISprite sprite;

	private void Start()
	{
		sprite = GetComponent<UISprite>();
	}

	private void Update()
	{
		// A full pulse lasts 2/rate seconds, and offset shifts its phase.
		phase = rate * Time.realtimeSinceStartup + offset;
		sprite.alpha = 0.5f + 0.5f * Mathf.Cos(phase * 3.1415f);
	}
}

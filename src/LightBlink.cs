/*
 * Swings the light's intensity along a cosine of its starting value; offset shifts the phase, and
 * each cycle lasts 2 / rate seconds.
 */
using UnityEngine;

public class LightBlink : MonoBehaviour
{
	public float rate;

	public float offset;

	private float intensity;

	private float timer;

	private void Start()
	{
		timer = offset;
		intensity = light.intensity;
	}

	private void Update()
	{
		timer += rate * Time.deltaTime;

		light.intensity = Mathf.Cos(timer * 3.1415f) * intensity;
	}
}

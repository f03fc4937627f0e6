/*
 * Steps the sibling particle system by real elapsed time each frame, so the effect keeps animating
 * while game time is paused.
 */
using UnityEngine;

public class ParticleIgnoreTimescale : MonoBehaviour
{
	private double lastTime;

	private ParticleSystem particle;

	private void Awake()
	{
		particle = GetComponent<ParticleSystem>();
	}

	private void Start()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float elapsed = Time.realtimeSinceStartup - (float)lastTime;
		if (!particle.isStopped)
		{
			particle.Simulate(elapsed, true, false);
		}
		lastTime = Time.realtimeSinceStartup;
	}
}

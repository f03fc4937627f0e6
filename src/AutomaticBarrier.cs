/*
 * Once GoGoGo runs, rotates the barrier toward 75 degrees about x. Explode hides the barrier and
 * its death collider and plays the explosion.
 */
using UnityEngine;

public class AutomaticBarrier : MonoBehaviour {

	public Transform barrier;
	public float speed;
	public Collider blockadeDeath;
	public ParticleSystem explosionParticle;
	private bool started;
	
	private void Update()
	{
		if (started)
		{
			// Eases each Euler component at speed degrees per second; a speed of 30 lowers it from
			// 0 in 2.5 seconds.
			barrier.localEulerAngles = Vector3.MoveTowards(barrier.localEulerAngles, Vector3.right * 75, speed * Time.deltaTime);
		}
	}
	
	private void Explode()
	{
		barrier.gameObject.SetActive(false);
		blockadeDeath.gameObject.SetActive(false);
		explosionParticle.Play();
	}
	
	private void GoGoGo()
	{
		started = true;
	}
}

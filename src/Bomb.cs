/*
 * Drops a projectile from the player's pose that flies forward, drifts sideways and falls faster
 * over time until it hits the ground. On landing it plays a drop sound and particle. OnEnable
 * resets the flight, so a pooled object can be re-enabled and reused. Whatever state it is in, it
 * switches itself off 2.5 seconds after enabling.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	/// <summary>
	/// Специальное тело з партиклом взрыва, эффектом брызгов и поворотом
	/// </summary>
	public Transform body;
	public ParticleSystem explosionParticle;
	public ParticleSystem dropParticle;
	public AudioSource dropSound;


	//Цель, в которую направится данный бомба
	private Vector3 target;
	private bool running;
	private float timer;

	//Случайное перемещение в бок
	private float sideSpeed;

	private void OnEnable()
	{
		target = PlayerInit.instance.transform.position;
		//Анимация на старте
		body.localPosition = Vector3.zero;
		body.rotation = PlayerInit.instance.transform.rotation;

		running = true;
		timer = 0;
		// Random.Range(0, 3) on integers gives 0, 1 or 2, so sideSpeed is -2, 0 or 2.
		sideSpeed = 2*(Random.Range(0, 3)-1);
	}




	void Update()
	{
		if(running)
		{
			body.Translate(Vector3.forward * 30 * Time.deltaTime);
			body.Translate(Vector3.right * sideSpeed * Time.deltaTime);
			// The fall speed grows with the timer: 10 units per second at start and 20 after one
			// second.
			body.Translate(Vector3.up * (-10 - 10 * timer) * Time.deltaTime);

			if(body.position.y < 0)
			{
				// Moving up by -y puts the body exactly at ground level, y = 0.
				body.Translate(Vector3.up * -body.position.y);
				running = false;
				dropSound.pitch = Random.Range(0.9f,1.1f);
				dropSound.Play();
				dropParticle.Play();
			}
		}

		timer += Time.deltaTime;
		if(timer > 2.5f)
		{
			gameObject.SetActive(false);
		}
	}



	void Explode()
	{
		explosionParticle.Play();
		audio.Play ();
	}



}

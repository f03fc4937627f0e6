using UnityEngine;

public class CoinC : MonoBehaviour {

	/// <summary>
	/// Специальное тело монетки для анимации подлета и вращения
	/// </summary>
	public Transform body;
	public AudioSource coinSound;

	/// <summary>
	/// Скорость вращения
	/// </summary>
	public float rotationSpeed;

	public ParticleSystem dropParticle;
	public AudioSource dropSound;

	//Цель, в которую направится данная монета
	private Vector3 target;
	private bool running;
	private float timer;
	public float rand;

	public int addCoins = 1;
	private void OnEnable()
	{
		target = PlayerInit.instance.transform.position;
		//Анимация на старте
		transform.rotation = PlayerInit.instance.transform.rotation;

		running = true;
		timer = 0;

	}




	void Update()
	{
		//Вращение монеты
		body.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
		if(running)
		{
			transform.Translate(Vector3.forward * 30 * Time.deltaTime);
			transform.Translate(Vector3.right * rand * Time.deltaTime);
			transform.Translate(Vector3.up * (-10 - 10 * timer) * Time.deltaTime);

			if(transform.position.y < 0)
			{
				transform.Translate(Vector3.up * -transform.position.y);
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
	/// <summary>
	/// Действия при входе внутрь триггера
	/// </summary>
	/// <param name="other">Триггер в который вошли</param>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player" && !Stats.instance.isDead)
		{
			if(addCoins > 1) {
				PickUps.instance.GetCoin(addCoins);
			} else {
				PickUps.instance.GetCoin();
			}
			
			coinSound.pitch = PickUps.instance.coinPitch;
			coinSound.Play();

			collider.enabled = false;
			//Прячем объект
			body.gameObject.SetActive(false);
		}
	}

}

/*
 * Spins a coin or gem pickup. Under the magnet it homes toward a point in front of the player, and
 * it credits PickUps when the player touches it. After contact it hides itself and turns off its
 * collider and component.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	/// <summary>
	/// Скорость вращения
	/// </summary>
	public float rotationSpeed;

	public Transform coin;
	public AudioSource coinSound;

	private bool goToPlayer;

	public int addCoins = 1;
	// Update is called once per frame
	void Update () {

		coin.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);

		// The magnet catches pickups within 50 units. In the frame it is caught, the else branch
		// is skipped, so homing starts next frame.
		if(!goToPlayer && PickUps.instance.IsMagnetActive() && Vector3.Distance(transform.position,PlayerInit.instance.transform.position) < 50) goToPlayer = true;

		else if(addCoins == 1 || CarStats.gemMagnetFactor[PlayerInit.instance.carID] > 0) {
			if(goToPlayer && !Stats.instance.isDead){
				transform.LookAt(PlayerInit.instance.transform.position + PlayerInit.instance.transform.forward * 1.7f);
				transform.Translate(Vector3.forward * 25f * Time.deltaTime);
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			if(!Stats.instance.isDead) {
				if(addCoins == 1) {
					PickUps.instance.GetCoin();
				} else {
					PickUps.instance.GetCoin(addCoins);
				}
				
				// Coins that are homing keep their own pitch. Only coins touched directly use
				// PickUps' coinPitch.
				if(!goToPlayer){
					coinSound.pitch = PickUps.instance.coinPitch;
				}
				coinSound.Play();
			}
				// The pickup is hidden and disabled even when the player is dead, so it cannot be
				// collected later.
				coin.gameObject.SetActive(false);
				collider.enabled = false;
				enabled = false;

		}
	}

}

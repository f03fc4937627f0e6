/*
 * Spins the magnet pickup every frame and hides it while a special runs. On player contact it
 * starts the magnet effect unless the player is dead, then hides itself either way.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

	public float rotationSpeed;
	public Transform magnet;
	
	void Update () {
		magnet.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
        if (SpecialsManager.instance.IsSpecialRunning()) gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			if (!Stats.instance.isDead) {
				PickUps.instance.MagnetStart();
				PickUps.instance.magnetHUDParticle.Play();
			}
			gameObject.SetActive(false);
		}
	}
}

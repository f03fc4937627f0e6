/*
 * Spins a revive pickup, grants a revive when the living player touches it, and hides itself on
 * any player contact.
 */
using UnityEngine;

public class Revive : MonoBehaviour {
	
	public float rotationSpeed;
	public Transform revive;
	
	void Update () {
		revive.Rotate (Vector3.up, rotationSpeed * Time.deltaTime);
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			if (!Stats.instance.isDead) {
				PickUps.instance.GetRevive ();
				PickUps.instance.reviveHUDParticle.Play ();
			}
			gameObject.SetActive (false);
		}
	}
}

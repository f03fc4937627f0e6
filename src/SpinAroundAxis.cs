/*
 * Spins the object about axis at a rate drawn once in Start, in full turns per second.
 */
using UnityEngine;

public class SpinAroundAxis : MonoBehaviour {
	public float minSpeed;
	public float maxSpeed;
	public Vector3 axis;

	private float speed;
	
	void Start () {
		speed = Random.Range(minSpeed, maxSpeed);
	}
	
	void Update () {
		transform.Rotate(axis,speed*360*Time.deltaTime);
	}
}

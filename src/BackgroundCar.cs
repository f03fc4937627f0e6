/*
 * Drives a traffic car forward at a random speed between minSpeed and maxSpeed after GoGoGo.
 * Disabling it stops it and returns it to its start position.
 */
using UnityEngine;

public class BackgroundCar : MonoBehaviour {

	public float minSpeed;
	public float maxSpeed;
	private float speed;
	private bool started;
	private Vector3 pos;

	private void Start()
	{
		pos = transform.localPosition;
		speed = Random.Range(minSpeed, maxSpeed);
	}

	private void Update()
	{
		if (started)
		{
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}
	
	private void GoGoGo()
	{
		started = true;
	}

	private void OnDisable()
	{
		started = false;
		transform.localPosition = pos;
	}
}

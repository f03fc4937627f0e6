/*
 * Spins the object around axis at a speed picked at random once in Start, starting only when
 * started is set, for example through GoGoGo. Disabling it stops the spin and restores the
 * starting rotation.
 */
using System;
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	private float speed;

	public Vector3 axis;

	private Vector3 rot;

	public float minSpeed;

	public float maxSpeed;

	public bool started;

	private void Start()
	{
		rot = transform.localEulerAngles;
		speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}

	private void Update()
	{
		if (started)
		{
			transform.Rotate(axis, speed * Time.deltaTime);
		}
	}

	private void GoGoGo()
	{
		started = true;
	}

	private void OnDisable()
	{
		started = false;
		transform.localEulerAngles = rot;
	}
}

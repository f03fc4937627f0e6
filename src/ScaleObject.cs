/*
 * Once started, moves the local scale toward targetScale at a constant rate picked at random in
 * Start and holds it there. Disabling it stops the change and restores the original scale.
 */
using System;
using UnityEngine;

public class ScaleObject : MonoBehaviour
{
	private float speed;

	public float minSpeed;

	public float maxSpeed;

	public Vector3 targetScale;

	private Vector3 scale;

	public bool started;

	private void Start()
	{
		scale = transform.localScale;
		speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}

	private void Update()
	{
		if (started)
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, speed * Time.deltaTime);
		}
	}

	private void GoGoGo()
	{
		started = true;
	}

	private void OnDisable()
	{
		started = false;
		transform.localScale = scale;
	}
}

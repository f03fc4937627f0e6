/*
 * Moves the object each frame by moveVector × speed in local space, then snaps it back to its
 * starting world position every resetAfterSeconds.
 */
using UnityEngine;

public class MoveAndRepeat : MonoBehaviour
{
	public float resetAfterSeconds;

	public float speed;

	public Vector3 moveVector;

	private Vector3 startPos;

	private float timer;

	private void Start()
	{
		startPos = transform.position;
		timer = resetAfterSeconds;
	}

	private void Update()
	{
		transform.Translate(moveVector * speed * Time.deltaTime);
		timer -= Time.deltaTime;
		if (timer < 0f)
		{
			transform.position = startPos;
			timer = resetAfterSeconds;
		}
	}
}

/*
 * Rocks the object about its starting local rotation. Each axis moves on its own between −maxSwing
 * and +maxSwing, with a step speed picked at random each frame between minSpeed and maxSpeed.
 */
using System;
using UnityEngine;

public class SwingObject : MonoBehaviour
{
	public Vector3 maxSwing;

	public Vector3 minSpeed;

	public Vector3 maxSpeed;

	private Vector3 startRot;

	private Vector3 currRot;

	private Vector3 tmpVec;

	/// <summary>
	/// All axes start by increasing.
	/// </summary>
	private Vector3 dir = Vector3.one;

	private void Start()
	{
		startRot = transform.localEulerAngles;
	}

	private void Update()
	{
		// At a bound the value is clamped and the direction flips; for example, with maxSwing.x
		// 10, currRot.x 9.8 and a step of 0.5, the new value 10.3 is set to 10 and dir.x becomes
		// −1.
		tmpVec.x = currRot.x + dir.x * UnityEngine.Random.Range(minSpeed.x, maxSpeed.x) * Time.deltaTime;
		if (dir.x > 0f && tmpVec.x > maxSwing.x)
		{
			dir.x = -1f;
			tmpVec.x = maxSwing.x;
		}
		else if (dir.x < 0f && tmpVec.x < -maxSwing.x)
		{
			dir.x = 1f;
			tmpVec.x = -maxSwing.x;
		}

		tmpVec.y = currRot.y + dir.y * UnityEngine.Random.Range(minSpeed.y, maxSpeed.y) * Time.deltaTime;
		if (dir.y > 0f && tmpVec.y > maxSwing.y)
		{
			dir.y = -1f;
			tmpVec.y = maxSwing.y;
		}
		else if (dir.y < 0f && tmpVec.y < -maxSwing.y)
		{
			dir.y = 1f;
			tmpVec.y = -maxSwing.y;
		}

		tmpVec.z = currRot.z + dir.z * UnityEngine.Random.Range(minSpeed.z, maxSpeed.z) * Time.deltaTime;
		if (dir.z > 0f && tmpVec.z > maxSwing.z)
		{
			dir.z = -1f;
			tmpVec.z = maxSwing.z;
		}
		else if (dir.z < 0f && tmpVec.z < -maxSwing.z)
		{
			dir.z = 1f;
			tmpVec.z = -maxSwing.z;
		}

		// The offsets are added to the starting rotation and not to the current one, so the swing
		// stays centred on the start pose.
		currRot = tmpVec;
		transform.localEulerAngles = startRot + currRot;
	}
}

/*
 * Once GoGoGo arrives, swings the gate's local X angle to zero at a random 100 to 120 degrees per
 * second; disabling restores the starting pose.
 */
using UnityEngine;

public class GateClose : MonoBehaviour 
{
	bool started;
	Vector3 angles;
	float speed;
	Vector3 startRot;

	void Start ()
	{
		speed = Random.Range(100f, 120f);
		startRot = angles = transform.localEulerAngles;
	}
	void Update ()
	{
		if (started)
		{
			angles.x = Mathf.MoveTowardsAngle(angles.x, 0, speed * Time.deltaTime);
			transform.localEulerAngles = angles;
		}
	}
	void GoGoGo()
	{
		started = true;
	}
	void OnDisable()
	{
		started = false;
		transform.localEulerAngles = startRot;
	}
}

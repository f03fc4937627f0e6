/*
 * Once GoGoGo arrives, swings the gate's local X angle to zero at a random 100 to 120 degrees per
 * second; disabling restores the starting pose.
 */
using UnityEngine;

public class GateClose : MonoBehaviour 
{
	bool started;
	Vector3 vec;
	float speed;
	Vector3 rot;

	void Start ()
	{
		speed = Random.Range(100f, 120f);
		rot = vec = transform.localEulerAngles;
	}
	void Update ()
	{
		if (started)
		{
			vec.x = Mathf.MoveTowardsAngle(vec.x, 0, speed * Time.deltaTime);
			transform.localEulerAngles = vec;
		}
	}
	void GoGoGo()
	{
		started = true;
	}
	void OnDisable()
	{
		started = false;
		transform.localEulerAngles = rot;
	}
}

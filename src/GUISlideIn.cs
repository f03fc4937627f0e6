/*
 * Slides the object from startPos to its authored local position each time it is enabled. It uses
 * real time, so it keeps moving when Time.timeScale is 0.
 */
using UnityEngine;

public class GUISlideIn : MonoBehaviour 
{
	private Vector2 endPos;
	public Vector2 startPos;
	private Vector2 pos;
	public float speed;
	private float deltaTime;
	
	void Awake()
	{
		// endPos is captured in Awake, before OnEnable moves the object to startPos.
		endPos = transform.localPosition;
	}
	
	void OnEnable()
	{
		transform.localPosition = pos = startPos;
		deltaTime = Time.realtimeSinceStartup;
	}

	void Update () 
	{
		// Between frames the field holds the last timestamp, and only here the elapsed seconds.
		// Lerp clamps speed * deltaTime at 1. For example, with speed 10 at 60 fps, each frame
		// covers about a sixth of the remaining distance.
		deltaTime = Time.realtimeSinceStartup - deltaTime; 
		pos.x = Mathf.Lerp(pos.x, endPos.x, speed * deltaTime);
		pos.y = Mathf.Lerp(pos.y, endPos.y, speed * deltaTime);
		transform.localPosition = pos;
		deltaTime = Time.realtimeSinceStartup;
	}
}

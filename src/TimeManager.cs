/*
 * Eases Time.timeScale toward the target from SetTarget; SetTimeScale jumps there and sets the
 * target so Update holds it.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
	
	public static TimeManager instance;
	
	private float timeScale = 1f;
	private float speed = 1f;
	
	// Use this for initialization
	private void Awake () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		// unscaledDeltaTime keeps the easing in real seconds; 1 to 0.3 at speed 2 takes 0.35
		// seconds.
		Time.timeScale = Mathf.MoveTowards(Time.timeScale,timeScale,speed*Time.unscaledDeltaTime);
	}
	
	public void SetTarget(float timeScale,float speed)
	{
		this.timeScale = timeScale;
		this.speed = speed;
	}

	public void SetTimeScale(float timeScale)
	{
		this.timeScale = timeScale;
		Time.timeScale = timeScale;
	}
	
}

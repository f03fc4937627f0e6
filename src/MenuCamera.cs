/*
 * Moves the menu camera as a singleton. Each LateUpdate it eases the camera toward the current
 * target and fades fadeSprite to transparent. SetTarget gives a smooth move, while SetTargetNow
 * jumps straight to the point behind a fully opaque fade.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour 
{
	public static MenuCamera instance;
	
	public float camSpeed;
	public UISprite fadeSprite;

	private Vector3 vec;
	private Transform target;
	
	private void Awake()
	{
		instance = this;
	}
	
	private void LateUpdate()
	{
		// The fade drops by 1 per second, so a full fade from SetTargetNow clears in one second.
		fadeSprite.alpha = Mathf.MoveTowards(fadeSprite.alpha, 0, 1 * Time.deltaTime);
		
		if (target != null)
		{
			// Each frame covers camSpeed * deltaTime of the remaining gap. With no target set, the
			// camera stays where it is.
			transform.position = Vector3.Lerp(transform.position, target.position, camSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, camSpeed * Time.deltaTime);
		}
	}
	
	public void SetTarget(Transform point)
	{
		target = point;
	}
	
	public void SetTargetNow(Transform point)
	{
		// Setting the sprite fully opaque hides the instant jump, which then fades out in
		// LateUpdate.
		fadeSprite.alpha = 1;
		target = point;
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}

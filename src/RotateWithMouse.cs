/*
 * Turns camPoint and the main camera together about a vertical axis through target, by an angle
 * taken from each horizontal drag delta.
 */
using UnityEngine;

public class RotateWithMouse : MonoBehaviour {
	
	public Transform target;
	public Transform camPoint;
	private Transform mTrans;
	public float speed = 1;
	
	void Start()
	{
		mTrans = transform;
	}
	void OnDrag (Vector2 delta) {
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
			if (target != null)
			{
				// Both turn by the same angle, so they keep their relative placement; a 10-unit
				// horizontal drag at speed 1 turns 2 degrees.
				camPoint.RotateAround(target.transform.position,Vector3.up,0.2f * delta.x * speed);
				Camera.main.transform.RotateAround(target.transform.position,Vector3.up,0.2f * delta.x * speed);
			}	
	}

}

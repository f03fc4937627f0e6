/*
 * Draws a ground shadow. Start detaches it from its parent, and each LateUpdate places it under
 * the target at height 0, matches the target's yaw and squashes it as the target tilts. Once the
 * target is gone or inactive, it parks under TrackBuilder's Garbage object when available and
 * deactivates.
 */
using UnityEngine;

public class ShadowBlob : MonoBehaviour {
	
	Transform target;
	Vector3 vec;
	
	Vector3 scale;
	
	public bool isScaling = true;
	public bool isRotating = true;
	
	// Use this for initialization
	void Start () {
		// Relies on being created as a child of the object to follow, as PlayerInit does.
		target = transform.parent;
		transform.parent = null;
		scale = transform.localScale;
	}
	
	// Runs in LateUpdate so the target's position is already updated when this is called.
	void LateUpdate()
	{
		if (target == null || !target.gameObject.activeInHierarchy) {
			if( TrackBuilder.instance != null )
			{
				transform.parent = TrackBuilder.instance.Garbage.transform;
			}
			else
			{
				transform.parent = null;
			}
			gameObject.SetActive (false);
		}
		else
		{
			vec = target.position;
			vec.y = 0;
			transform.position = vec;
			
			if (isRotating) {
				vec = Vector3.zero;
				vec.y = target.eulerAngles.y;
				transform.eulerAngles = vec;
			}
			
			if (isScaling) {
				// The angle between axes is folded into 0 to 90 degrees, and its cosine is floored
				// at 0.75: a 30 degree tilt gives 0.866 of the original scale.
				vec.x = Vector3.Angle(target.right, transform.right);
				if (vec.x > 90) {
					vec.x = 180 - vec.x;
				}
				vec.x = Mathf.Max(Mathf.Cos(vec.x *Mathf.Deg2Rad), 0.75f) * scale.x;
				vec.z = Vector3.Angle(target.forward, transform.forward);
				if (vec.z > 90) {
					vec.z = 180 - vec.z;
				}
				vec.z = Mathf.Max(Mathf.Cos(vec.z *Mathf.Deg2Rad), 0.75f) * scale.z;
				vec.y = 1 * scale.y;
				transform.localScale = vec;
			}
		}
	}
}

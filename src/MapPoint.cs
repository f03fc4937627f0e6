/*
 * When a kinematic player enters, this hands the point to Movement and copies this trigger's
 * rotation onto the player. It then advances whichever track builder exists and broadcasts GoGoGo
 * below this object's parent.
 */
using UnityEngine;

public class MapPoint : MonoBehaviour {

	public Transform point;

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			
			if (!other.rigidbody.isKinematic) return;
			
			other.GetComponent<Movement>().SetPoint(point);
			
			other.transform.rotation = transform.rotation;
			if (TrackBuilder.instance != null) {
				TrackBuilder.instance.NextTrack();
			}
			else if (TutTrackBuilder.instance != null) {
				TutTrackBuilder.instance.NextTrack();
			}
			
			transform.parent.BroadcastMessage("GoGoGo", SendMessageOptions.DontRequireReceiver);
		}
	}

}

using UnityEngine;

public class AntyFlyScript : MonoBehaviour {

	// Update is called once per frame
	void FixedUpdate () {
        rigidbody.AddForce(new Vector3(0, -(transform.position.y * transform.position.y * transform.position.y)));
	}
}

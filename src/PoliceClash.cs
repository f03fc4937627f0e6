/*
 * Runs the armored police car event as a state machine. State 0 waits for timerToEvent with no
 * adrenaline, then shows both cars. State 1 waits until GoGoGo moves it to state 2. In state 2 the
 * rig drives beside the player, taking turns at random over which side may be hit. Success moves
 * it to state 3, and 3 seconds later the event ends and Reset returns it to state 0.
 */
using UnityEngine;

public class PoliceClash : MonoBehaviour {
	
	public static PoliceClash instance;
	
	public bool canHitLeft, canHitRight;
	public ArmoredCar carLeft, carRight;
	float timer;
	int state, hitSide;
	float speed;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		carLeft.canHit = false;
		carRight.canHit = false;
		carLeft.gameObject.SetActive (false);
		carRight.gameObject.SetActive (false);
		hitSide = Random.Range (0, 2);
	}
	
	// Update is called once per frame
	void Update () {
		if (state == 0) {
			timer += Time.deltaTime;
			if (timer > SpecialsManager.instance.timerToEvent && Adrenaline.instance.counter == 0) {
				timer = 0;
				state = 1;
				carLeft.gameObject.SetActive (true);
				carRight.gameObject.SetActive (true);
				SpecialsManager.instance.OnPoliceClashStart ();
			}
		} else if (state == 2) {
			timer += Time.deltaTime;
			// Each 2-second cycle picks a new side. For the first 0.9 s neither car can be hit,
			// and for the remaining time only the chosen side can.
			if (timer > 2) {
				hitSide = Random.Range (0,2);
				timer = 0;
			}
			if (timer > 0.9f) {
				if (hitSide == 0) {
					carLeft.canHit = true;
					carRight.canHit = false;
				} else {
					carLeft.canHit = false;
					carRight.canHit = true;
				}
			} else {
					carLeft.canHit = false;
					carRight.canHit = false;
			}
			SpecialsManager.instance.arrowL.SetActive (carLeft.canHit);
			SpecialsManager.instance.arrowR.SetActive (carRight.canHit);
		} else if (state ==3) {
			timer += Time.deltaTime;
			if (timer > 3) {
				timer = 0;
				SpecialsManager.instance.OnPoliceClashEnd ();
				Reset ();
			}
		}
	}
	
	void FixedUpdate () {
		if (state == 2) {
			if (Stats.instance.isDead) {
				// After death the rig slows by 0.25 per physics step until it stops.
				speed = Mathf.MoveTowards (speed, 0 , 0.25f);
			} else {
				speed = Mathf.MoveTowards (speed, Movement.instance.speed, 0.1f);
				transform.rotation = PlayerInit.instance.transform.rotation;
			}

			if (Movement.instance.point != null) {
				// Follows the curve around the pivot, treating the point's local x as the radius.
				// Degrees equal distance times 180 over pi times the radius: speed 20 moves 0.2
				// units, about 1.15 degrees on a radius of 10.
				transform.RotateAround (Movement.instance.point.position, Vector3.up, speed * 0.01f * 180 / (3.141f * Movement.instance.point.localPosition.x));
			} else {
				transform.Translate(Vector3.forward * speed * 0.01f);
			}
		}
	}
	
	void GoGoGo () {
		if (state == 1) {
			SpecialsManager.instance.policeClashBar.transform.parent.gameObject.SetActive (true);
			// Unparented so the rig moves independently of the player in FixedUpdate.
			transform.parent = null;
			// The rig starts 3 units slower than the player and closes in at 0.1 per physics step.
			speed = Movement.instance.speed - 3;
			state = 2;
		}
	}
	
	public void Reset () {
		state = 0;
		timer = 0;
		carLeft.canHit = false;
		carRight.canHit = false;
		SpecialsManager.instance.arrowL.SetActive (false);
		SpecialsManager.instance.arrowR.SetActive (false);
		carLeft.gameObject.SetActive (false);
		carRight.gameObject.SetActive (false);
		hitSide = Random.Range (0,2);
		transform.rotation = Quaternion.identity;
	}
	
	public void Success () {
		state = 3;
		timer = 0;
		carLeft.canHit = false;
		carRight.canHit = false;
		SpecialsManager.instance.arrowL.SetActive (false);
		SpecialsManager.instance.arrowR.SetActive (false);
	}
}

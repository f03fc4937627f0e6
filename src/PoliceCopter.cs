/*
 * Runs the police helicopter event. The copter tracks the player and waits for timerToEvent
 * outside scenario 1 with no adrenaline. It then blocks scenario switches and tunnels and flies
 * its body to targetPos. While hovering it drops bombs from a pool of three. After 25 seconds of
 * hovering it returns to its start position and re-enables the track features.
 */
using UnityEngine;

public class PoliceCopter : MonoBehaviour {
	
	public static PoliceCopter instance;
	
	public GameObject body;
	public GameObject Bomb;
	
	bool started;
	Vector3 tmpVec;
	Vector3 startPos;
	Vector3 targetPos = new Vector3(0, 8, 30);
	
	public float timer;
	public float activeTimer;
	float bombTimer;
	GameObject[] bombs = new GameObject[3];
	int bombCounter;
	
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		startPos = body.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Volume falls with distance from the hover point: 1 at the point, about 0.67 at 9 units
		// and 0 at 27.
		audio.volume = (3 - Vector3.Distance (body.transform.localPosition ,targetPos) / 3) / 3;
		if (!Stats.instance.isDead) {
			// While the player is alive, the copter bobs vertically by the negative sine of
			// activeTimer.
			transform.localPosition = PlayerInit.instance.transform.localPosition + Vector3.up * -Mathf.Sin (activeTimer);
			transform.localEulerAngles = PlayerInit.instance.transform.localEulerAngles;
		}
		if (!started && timer > SpecialsManager.instance.timerToEvent && TrackBuilder.instance.currScenario != 1 && Adrenaline.instance.counter == 0) {
			timer = 0;
			started = true;
			TrackBuilder.instance.canSwitchScenario = false;
			TrackBuilder.instance.canSpawntunnel = false;
		}
		if (started) {
			if (activeTimer > 25) {
				body.transform.localPosition = Vector3.MoveTowards (body.transform.localPosition, startPos, Time.deltaTime * 15);
				tmpVec = body.transform.localEulerAngles;
					tmpVec.y = Mathf.MoveTowardsAngle (tmpVec.y, 90, Time.deltaTime * 20);
				body.transform.localEulerAngles = tmpVec;
				// MoveTowards lands exactly on its target, so this equality check is reached.
				if (body.transform.localPosition == startPos) {
					activeTimer = 0;
					started = false;
					TrackBuilder.instance.canSwitchScenario = true;
					TrackBuilder.instance.canSpawntunnel = true;
					TrackBuilder.instance.canSpawnDynamic = true;
					SpecialsManager.instance.OnPoliceCopterEnd ();
				}
			} else {
				body.transform.localPosition = Vector3.MoveTowards (body.transform.localPosition, targetPos, Time.deltaTime * 2);
				tmpVec = body.transform.localEulerAngles;
				tmpVec.y = Mathf.MoveTowardsAngle (tmpVec.y, -180, Time.deltaTime * 6);
				body.transform.localEulerAngles = tmpVec;
				
				if (body.transform.localPosition == targetPos) {
					activeTimer += Time.deltaTime;
					// Bombs begin 4 seconds after arrival and drop one per second while the player
					// is alive.
					if (activeTimer > 4 && !Stats.instance.isDead) {
						bombTimer += Time.deltaTime;
						
					}
					if (bombTimer > 1) {
						bombTimer = 0;
						// Three slots are reused in a ring, so the fourth bomb reuses slot 0.
						if (bombs[bombCounter] == null) {
							bombs[bombCounter] = (Instantiate (Bomb, body.transform.position, Quaternion.identity) as GameObject);
						} else {
							bombs[bombCounter].transform.position = body.transform.position;
							bombs[bombCounter].SetActive (true);
						}
						bombCounter = (bombCounter + 1) % 3;
					}
					
					// Starts the special only while none is running. The check repeats every
					// hovering frame.
					if (!SpecialsManager.instance.IsSpecialRunning ()) {
						SpecialsManager.instance.OnPoliceCopterStart ();
					}
				}
			}
		}  else {
			timer += Time.deltaTime;
		}
	}
	
	public void Reset () {
		for (int i = 0; i < bombs.Length; i ++) {
			// Destroyed bombs compare equal to null in Unity, so later drops instantiate fresh
			// ones.
			if (bombs[i] != null) {
				Destroy (bombs[i]);
			}
		}
		timer = 0;
		activeTimer = 0;
		bombTimer = 0;
		bombCounter = 0;
		started = false;
		body.transform.localPosition = startPos;
	}
}

/*
 * Drives a traffic car along the road. It moves straight or arcs around a pivot given by SetPoint,
 * and can shift one lane. It scores near misses and knocks the car away when the player hits it.
 * Movement waits until GoGoGo or the PlayerDeath event sets started. On a takedown the car becomes
 * a physics body and scoring runs 0.1 s later through Invoke.
 */
using UnityEngine;

public class BotCar : MonoBehaviour {

	public float speed;
	public bool isBig;

	public Collider carDeath;
	public GameObject car;
	public bool isReversed;

	public ParticleSystem targetMark;
	public ParticleSystem targetMark2;

	public GameObject blinkLights;

	public bool isPolice = false;
	public bool isTaxi = false;

	//Określenie, czy może jechać w lewo i w prawo, do liniowej lub gdy nie ma przelotu oraz na którym torze
	public bool canGoLeft;
	public bool canGoRight;

	//Światła
	public GameObject blinkLightsL;
	public GameObject blinkLightsR;
	
	//Używane do obracania samochodu gdy drogi się rozchodzą
	private Transform point;

	private Vector3 forceVec;
	private bool started = false;

	private float curSpeed;
	private bool nearMiss = false;

	private float playerDistance;

	private float turning;

	private void Start()
	{
		// This subscription is removed in OnDestroy, so a destroyed car is not called back.
		GameEvents.PlayerDeath += OnPlayerDeath;
		// Reversed cars always run at double speed. Other cars outside the tutorial run at a
		// random 50–100% of their set speed.
		if(isReversed)
			speed *= 2;
		else
			if(!TrackBuilder.instance.isTutorial) speed *= Random.Range(0.5f, 1.0f);

		if(!isReversed && canGoLeft)
		{
			blinkLightsL.SetActive(true);
		}
		else if(!isReversed && canGoRight)
		{
			blinkLightsR.SetActive(true);
		}
	}

	void OnDisable()
	{
		if(targetMark != null)
		{
			targetMark.gameObject.SetActive(false);
		}
		if(targetMark2 != null)
		{
			targetMark2.gameObject.SetActive(false);
		}
		if(blinkLights != null)
			blinkLights.SetActive(false);
		if(blinkLightsL != null)
			blinkLightsL.SetActive(false);
		if(blinkLightsR != null)
			blinkLightsR.SetActive(false);
	}

	void OnDestroy()
	{
		GameEvents.PlayerDeath -= OnPlayerDeath;
	}

	
	void FixedUpdate() {
		// Cars stay parked until GoGoGo or OnPlayerDeath sets started.
		if(!started) return;
		//Zmiana prędkości
		curSpeed = Mathf.Lerp(curSpeed, speed, 0.025f);
		//Przesuwamy dopóki nie wjedziemy na wypukłość gdzie zmienia się punkt do którego jedziemy
		if(point != null)
		{
			// 180 / (π·r) turns arc length into degrees, with the pivot's local x as the radius.
			// Example: curSpeed 10 moves 0.1 per step; with r = 5, 0.1·180 / (3.141·5) ≈ 1.15° per
			// step. The sign of x sets which way the car turns.
			transform.RotateAround(point.position, Vector3.up, curSpeed * 0.01f * 180 / (3.141f * point.localPosition.x));
		}
		else
		{
			transform.Translate( Vector3.forward * curSpeed * 0.01f);
		}
		//Próba przejechania na drugi pas
		if(turning != 0)
		{
			// turning falls by 0.01 each step, so a start of ±1 lasts 100 steps and moves the car
			// about 0.9 units sideways.
			transform.Translate(Vector3.right * Mathf.Sign(turning) * 0.009f);
			if(isReversed)
			{
				// The body yaws one way for about the first 50 steps (|turning| > 0.5) and back
				// for the rest, about 6.25° each way, so it ends straight. Reversed cars mirror
				// the direction.
				if(Mathf.Abs(turning) > 0.5f)
					car.transform.Rotate(Vector3.up * Mathf.Sign(turning) * -0.125f);
				else
					car.transform.Rotate(Vector3.up * Mathf.Sign(turning) * 0.125f);
			}
			else
			{
				if(Mathf.Abs(turning) > 0.5f)
					car.transform.Rotate(Vector3.up * Mathf.Sign(turning) * 0.125f);
				else
					car.transform.Rotate(Vector3.up * Mathf.Sign(turning) * -0.125f);
			}
			turning = Mathf.MoveTowards(turning, 0.0f, 0.01f);
			// MoveTowards returns exactly the target once it is within one step, so this equality
			// check does trigger.
			if(turning == 0.0f)
			{
				blinkLightsL.SetActive(false);
				blinkLightsR.SetActive(false);
			}
		}
	}

	void Update()
	{
		// Target marks show while nitroTimer is above 1. A big car shows its second mark only
		// under super shield.
		if (PickUps.instance.nitroTimer > 1.0f) {
			if(isBig && PickUps.instance.IsSuperShieldActive()){
				if(targetMark2.isStopped)
					targetMark2.Play();
			}else{
			 	if(targetMark.isStopped)
					targetMark.Play();
			}

		} else {
			if(targetMark.isPlaying)
				targetMark.Stop();
			if(isBig)
				if(targetMark2.isPlaying)
					targetMark2.Stop();
		}
		// The marks are updated before this early return, so parked cars show them too.
		if(!started) return;

		//Light exception, electric bus may change lane after player, so blinks left
		if(isReversed)
		{
			blinkLights.SetActive(Controls.instance.currX < -0.5f);
		}

		if(Stats.instance.isDead) return;
		// The distance is measured from a point 1.1 units ahead of the player.
		playerDistance = Vector3.Distance(PlayerInit.instance.transform.position + Vector3.forward * 1.1f, carDeath.transform.position);
		//Near miss
		if((!isBig && playerDistance < 1.65f  && !PickUps.instance.IsNitroActive()) || (isBig && playerDistance < 2.05f))
		{
			nearMiss = true;
		}
		else if(nearMiss && playerDistance > 5.5f)
		{
			NearMiss();
		}
	}

	/// <summary>
	/// Passing null sends the car back to straight movement in FixedUpdate.
	/// </summary>
	public void SetPoint(Transform newPoint)
	{
		point = newPoint;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			// Only a car that is still kinematic can be knocked away, so hitting it again does not
			// repeat the takedown. A big car needs super shield.
			if( (!isBig || PickUps.instance.IsSuperShieldActive()) && rigidbody.isKinematic == true)
			{	//Jeżeli mały albo duży ale jest włączony shield
				rigidbody.isKinematic = false;

				// The car is pushed away from the side the player hit. When the player is almost
				// centred (|x| < 0.01), a coin flip picks the side.
				if(transform.InverseTransformPoint(other.transform.position).x < -0.01f || (transform.InverseTransformPoint(other.transform.position).x < 0.01f && Random.Range(0,2) == 0))
				{
					forceVec = transform.right * Random.Range(5.0f, 7.0f);
					rigidbody.AddTorque(transform.up * 6.0f + transform.forward * 4.0f,ForceMode.Impulse);
				}
				else 
				{
					forceVec = transform.right * Random.Range(-7.0f, -5.0f);
					rigidbody.AddTorque(transform.up * -6.0f + transform.forward * -4.0f,ForceMode.Impulse);
				}

				forceVec += transform.up * 1.0f;

				if(PickUps.instance.IsSlowmoActive())
					forceVec += transform.forward * 30;
				else
					forceVec += transform.forward * 35;
				
				rigidbody.AddTorque(transform.right * 1.5f,ForceMode.Impulse);

				if( PickUps.instance.IsNitroActive()) {
					forceVec += transform.up * 3.0f;
					if(isBig)
						forceVec += transform.up;
					forceVec += transform.forward * (2.0f + Movement.instance.speedLevel);
					rigidbody.AddTorque(transform.right * 3.0f,ForceMode.Impulse);
				}

				rigidbody.velocity = forceVec;
				
				// The trigger becomes a solid collider and carDeath is switched off. Disabling the
				// component stops Update and FixedUpdate from moving it again.
				collider.isTrigger = false;
				carDeath.enabled = false;
				
				// A reversed car hit without nitro goes to TakedownReverse, worth 200 instead of
				// 100.
				if(isReversed && !PickUps.instance.IsNitroActive())
					Invoke("TakedownReverse", 0.1f);
				else
					Invoke("Takedown", 0.1f);

				enabled = false;
			}
			else if(isBig && isReversed && rigidbody.isKinematic == true)
			{	//Jeżeli duży i odwrócony to go wyłam
				rigidbody.isKinematic = false;

				forceVec += transform.up * 0.5f;
				forceVec += transform.forward * 2.0f;

				rigidbody.velocity = forceVec;
				
				collider.isTrigger = false;
				carDeath.enabled = false;
				enabled = false;
			}
			
			
			// The crash sound plays on any player contact, even when neither knock-away branch
			// ran.
			if(other.tag == "Player")
			{
				Controls.instance.crashSound.pitch = Random.Range(0.8f, 1.2f);
				Controls.instance.crashSound.Play();
			}
		}		
	}
	
	void Takedown()
	{
		// This runs 0.1 s after the hit, so a death in between cancels the reward.
		if(Stats.instance.isDead) return;
		Stats.instance.AddScore(100, Stats.scoreEvent.Takedown);
		Stats.instance.takedownCounter++;
		if(Adrenaline.instance != null)
			Adrenaline.instance.AddPoints(10);
			
		if(TrackBuilder.instance.isTutorial){
			TutGoodJob.instance.Play();
			TrackBuilder.instance.tutCounter = 30;
		}
		// A takedown made under nitro also counts toward the shield takedown counter.
		if(PickUps.instance.IsNitroActive()) Stats.instance.takedownShieldCounter++;
		
		if(isPolice) {
			Stats.instance.takedownPoliceCounter++;
		} else if(isTaxi) {
			Stats.instance.takedownTaxiCounter++;
		}
	}
	
	void TakedownReverse()
	{
		if(Stats.instance.isDead) return;
		Stats.instance.AddScore(200, Stats.scoreEvent.ReversedTakedown);
		Stats.instance.takedownCounter++;
		Stats.instance.takedownReversedCounter++;
		if(Adrenaline.instance != null)
			Adrenaline.instance.AddPoints(20);
			
		if(isPolice) {
			Stats.instance.takedownPoliceCounter++;
		} else if(isTaxi) {
			Stats.instance.takedownTaxiCounter++;
		}
	}
	
	void NearMiss()
	{
		// The flag is cleared first, so each close pass pays out only once.
		nearMiss = false;
		Stats.instance.AddScore(150, Stats.scoreEvent.NearMiss);
		Stats.instance.nearMissCounter++;
			
		if(Adrenaline.instance != null && !Adrenaline.instance.isTutorial)
			Adrenaline.instance.AddPoints(15);
	}
	
	
	void OnCollisionStay(Collision coll)
	{
		if(coll.collider.tag == "Player" && PickUps.instance.IsNitroActive())
		{
			// Under nitro the player lifts the car while touching it.
			transform.Translate(Vector3.up * 3.5f * Time.deltaTime);
		}
	}


	/// <summary>
	/// Cars become solid and start moving, so the player's vehicle crashes into them after death.
	/// </summary>
	void OnPlayerDeath()
	{
		//Ułatwienie! Żeby miał BUM kiedy dojedzie tory połączone 
		collider.isTrigger = false;
		carDeath.isTrigger = false;

		started = true;
	}

	/// <summary>
	/// Starts the car. turning = ±1 begins the lane change whose blinker Start turned on.
	/// </summary>
	void GoGoGo()
	{
		started = true;
		if(canGoLeft && !isReversed)
		{
			turning = -1.0f;
		}
		else if(canGoRight && !isReversed)
		{
			turning = 1.0f;
		}
	}


	public void Reset()
	{
		// Both the root and the car body are reset. Clearing point and turning stops any arc or
		// lane change.
		transform.rotation = Quaternion.identity;
		transform.position = Vector3.zero;
		car.transform.rotation = Quaternion.identity;
		car.transform.position = Vector3.zero;
		car.transform.localRotation = Quaternion.identity;
		car.transform.localPosition = Vector3.zero;

		point = null;
		turning = 0.0f;
	}
}

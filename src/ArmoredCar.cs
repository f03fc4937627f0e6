/*
 * A rammable target car. While kinematic, it slides forward to 1.5 when canHit is set, or back to
 * -1 otherwise, and sways sideways once GoGoGo has set its frequency. Player hits made while
 * canHit is set raise a static counter; the seventh hit makes the car a physics body, launches it
 * away from the side the player struck and reports success to PoliceClash. Hits made without
 * canHit lower the counter again. OnEnable resets the count, and OnDisable restores the pose and
 * the kinematic trigger state.
 */
using UnityEngine;

public class ArmoredCar : MonoBehaviour {

	/// <summary>
	/// This counter is static, so it is shared by every instance, and enabling any instance resets
	/// it.
	/// </summary>
	public static int hitCounter;
	public static int hitMax = 7;
	public bool canHit;
	public ParticleSystem explosionParticle;
	public ParticleSystem badParticle;
	private Vector3 forceVec;
	private Vector3 startPos;
	private Vector3 startRot;
	private float swayFrequency;
	private float zPos;

	private void Awake()
	{
		startPos = transform.localPosition;
		startRot = transform.localEulerAngles;
	}

	private void OnEnable()
	{
		hitCounter = 0;
		zPos = 0;
	}

	private void Update()
	{
		if (rigidbody.isKinematic)
		{
			// Moves 3 units per second, so going from -1 to 1.5 takes about 0.83 seconds.
			zPos = Mathf.MoveTowards(zPos, canHit ? 1.5f : -1f, 3 * Time.deltaTime);
			// swayFrequency is 0 until GoGoGo runs, so the sine term gives no sway before then.
			transform.localPosition = startPos + Vector3.forward * zPos + Vector3.right * Mathf.Sin(Time.timeSinceLevelLoad * swayFrequency) * 0.15f;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" && rigidbody.isKinematic)
		{
			if (canHit)
			{
				hitCounter++;
				explosionParticle.Play();

				if (hitCounter == hitMax)
				{
					rigidbody.isKinematic = false;

					// A player left of -0.01 in local x pushes the car right. Within ±0.01, a coin
					// flip picks the side.
					if (transform.InverseTransformPoint(other.transform.position).x < -0.01f ||
					    (transform.InverseTransformPoint(other.transform.position).x < 0.01f && Random.Range(0, 2) == 0))
					{
						forceVec = transform.right * Random.Range(5f, 7f);
						rigidbody.AddTorque(transform.up * 6 + transform.forward * 4, ForceMode.VelocityChange);
					}
					else
					{
						forceVec = transform.right * Random.Range(-7f, -5f);
						rigidbody.AddTorque(transform.up * -6 + transform.forward * -4, ForceMode.VelocityChange);
					}

					forceVec += transform.up * 1;
					// Forward speed dominates the launch; for example, right 6, up 1 and forward
					// 50.
					forceVec += transform.forward * 50;

					rigidbody.AddTorque(transform.right * 1.5f, ForceMode.VelocityChange);
					rigidbody.velocity = forceVec;
					// The collider turns solid here, so the launched car collides physically.
					collider.isTrigger = false;
					PoliceClash.instance.Success();
				}
				else
				{
					animation.Play();
				}
			}
			else
			{
				// The counter never drops below 0.
				if (hitCounter > 0)
				{
					hitCounter--;
					badParticle.Play();
				}
			}
		}
		
		// The crash sound plays on every player contact, whatever state the car is in.
		if (other.tag == "Player")
		{
			Controls.instance.crashSound.pitch = Random.Range(0.8f, 1.2f);
			Controls.instance.crashSound.Play();
		}
	}

	private void GoGoGo()
	{
		swayFrequency = Random.Range(1.5f, 2);
	}

	public void OnDisable()
	{
		swayFrequency = 0;
		// Restores the trigger, kinematic state and start pose, so the next enable begins like the
		// first.
		collider.isTrigger = true;
		rigidbody.isKinematic = true;
		transform.localPosition = startPos;
		transform.localEulerAngles = startRot;
	}
}

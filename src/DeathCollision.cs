/*
 * Detects crashes on the player car: bombs, blockades, barriers and cars end the run unless a
 * super shield or nitro covers that kind, and each kind throws the car with its own velocity and
 * spin. Death stops player control, slows time, announces the death and shows the revive popup a
 * second later.
 */
using UnityEngine;

public class DeathCollision : MonoBehaviour 
{
	Vector3 dirVec = Vector3.zero;
	Vector3 forceVec = Vector3.zero;

	public ParticleSystem particleSmoke;

	public AudioSource crashSound;

	public GameObject revivePopup;

	void Start ()
	{		
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.0105f;
	}

	void OnTriggerEnter(Collider other)
	{
		if (Stats.instance.isDead)
			return;		
		
		if (other.tag == "Bomb")
		{
			Death();

			other.transform.parent.SendMessage("Explode");
			dirVec = transform.InverseTransformPoint(other.transform.position).normalized;

			forceVec += transform.right * Mathf.Sign(-dirVec.x) * 10;
			forceVec.y = 1;
			rigidbody.velocity = forceVec;

			if (dirVec.x > 0)
				rigidbody.angularVelocity = transform.forward * 10;				
			else
				rigidbody.angularVelocity = transform.forward * -10;
				
		}
		else if (PickUps.instance.IsSuperShieldActive() && other.tag == "AutomaticBarrier")
		{
			other.transform.parent.SendMessage("Explode");
		}
		else if (other.tag == "BlockadeDeath" || other.tag == "CarBigDeath" && !PickUps.instance.IsSuperShieldActive() || other.tag == "AutomaticBarrier")
		{
			// && binds before ||, so big cars are harmless only under a super shield, while
			// barriers reach this branch only when the shield is off.
			Death();
			// Making the obstacle's collider solid lets the now non-kinematic car collide with it.
			other.isTrigger = false;
			dirVec = transform.InverseTransformPoint(other.transform.position).normalized;
			forceVec += transform.right * -dirVec.x * 3;
			forceVec += transform.forward * -1.5f;
			forceVec.y = 1;

			rigidbody.velocity = forceVec;

			if (dirVec.x > 0.1f)
				rigidbody.angularVelocity = transform.up * 4;
			if (dirVec.x < -0.1f)
				rigidbody.angularVelocity = transform.up * -4;

			particleSmoke.Play();
			crashSound.Play();
			
		}
		else if (other.tag == "CarDeath" && PickUps.instance.IsNitroActive() == false)
		{
			Death();
			other.isTrigger = false;		

			// Unlike the other cases this offset is not normalized, so the sideways push grows
			// with the distance to the car's centre.
			dirVec = transform.InverseTransformPoint(other.transform.position);
			forceVec += transform.right * -dirVec.x * 7;
			forceVec.y = 1;
			forceVec += transform.forward * 7;
			rigidbody.velocity = forceVec;

			if (dirVec.x > 0.1f)
			{
				rigidbody.angularVelocity += transform.forward * 1;
				rigidbody.angularVelocity += transform.up * 6;
			}
			else if (dirVec.x < -0.1f)
			{
				rigidbody.angularVelocity += transform.forward * -1;
				rigidbody.angularVelocity += transform.up * -6;
			}
			rigidbody.angularVelocity += transform.right * 1;
			particleSmoke.Play();
			crashSound.Play();
		}
	}

	void Death()
	{
		Stats.instance.noBumpTimeCounter = 0;
		Stats.instance.isDead = true;
		TimeManager.instance.SetTimeScale(0.65f);
		GetComponent<Controls>().enabled = false;
		GetComponent<Movement>().enabled = false;
		rigidbody.isKinematic = false;
		// Each crash branch calls Death first because it then builds its force with += on these
		// cleared vectors.
		dirVec = Vector3.zero;
		forceVec = Vector3.zero;

		GameEvents.OnPlayerDeath();
		Invoke("RevivePopup", 1);
		enabled = false;
	}
	
	void RevivePopup()
	{
		particleSmoke.Stop();
		particleSmoke.Clear();
		NGUITools.SetActive(revivePopup, true);
	}
}

/*
 * Steers the player car sideways between minX and maxX on each physics step, from either the
 * left/right button flags or device tilt, as chosen by the saved "tilt" preference. currTurn is
 * the lateral step added to currX each step, the object is translated by the change since prevX,
 * and currRot leans the car model. zeroRot is a yaw kick set by bumps and decayed toward zero;
 * while its size is 1 or more, steering input is ignored. A lowered frictionFactor slows steering,
 * lays skid marks and recovers over time, raising GameEvents.OnOilEnd when it snaps back. Start
 * reads PlayerInit.instance.
 */
using System;
using UnityEngine;

public class Controls : MonoBehaviour
{
	public static Controls instance;

	/// <summary>
	/// Largest lateral step per FixedUpdate; rebuilt every step from baseHandling, so this value
	/// only seeds baseHandling.
	/// </summary>
	private float handling = 0.066f;

	public float maxX;

	public float minX;

	public Vector3 maxRot;

	public float rotationSpeed;

	public float defaultFrictionFactor;

	public ParticleSystem SparksL;

	public ParticleSystem SparksR;

	public ParticleSystem BamL;

	public ParticleSystem BamR;

	public Skidmarks Skidmark;

	public ParticleSystem SkidSmokeLB;

	public ParticleSystem SkidSmokeRB;

	/// <summary>
	/// Each wheel passes its own value into Skidmark.AddSkidMark and stores the returned value, so
	/// the four trails are tracked separately.
	/// </summary>
	private int skidIndexLB;

	private int skidIndexRB = 50;

	private int skidIndexLF = 100;

	private int skidIndexRF = 150;

	private Vector3 skidPos;

	private bool isTilt = false;

	private float tiltSens;

	private float tilt;

	[SerializeField]
	public AudioSource turnSound;
	[SerializeField]
	public AudioSource crashSound;

	[HideInInspector]
	public float currX;

	private float baseHandling;

	[HideInInspector]
	public float frictionFactor;

	private bool buttonL;

	private bool buttonR;

	private float currTurn;

	private float targetX;

	private float prevX;

	private Vector3 currRot;

	private float zeroRot;

	private Transform car;

	private Transform wheelsF;

	private Transform wheelsB;

	private void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		baseHandling = handling;

		isTilt = PlayerPrefs.GetInt("tilt", 0) == 1;
		// The saved value is shifted up by 2.5, so the default 0.5 gives 3, and a sideways
		// acceleration of about 0.33 already reaches the ±1 clamp.
		tiltSens = PlayerPrefs.GetFloat("TiltSens", 0.5f) + 2.5f;

		// currX and prevX start equal, so the first Translate moves by zero.
		prevX = 2f;
		currX = 2f;
		zeroRot = 0f;
		currTurn = 0f;
		currRot = Vector3.zero;
		frictionFactor = defaultFrictionFactor;

		car = PlayerInit.instance.car;
		wheelsF = PlayerInit.instance.wheelsF;
		wheelsB = PlayerInit.instance.wheelsB;

		SkidSmokeLB.Play();
		SkidSmokeRB.Play();
		turnSound.Play();
	}

	private void OnDisable()
	{
		car.localEulerAngles = Vector3.zero;
		SkidSmokeLB.Stop();
		SkidSmokeRB.Stop();
		if (SparksL != null)
		{
			SparksL.Clear();
		}
		if (SparksR != null)
		{
			SparksR.Clear();
		}
		if (BamL != null)
		{
			BamL.Clear();
		}
		if (BamR != null)
		{
			BamR.Clear();
		}
		
		turnSound.Stop();
	}

	private void FixedUpdate()
	{
		// The car's handling factor is scaled by speed; with factor 1 and speedLevel 5 this gives
		// 0.066 + 5 × 0.004 + 0.001 = 0.087.
		handling = baseHandling + CarStats.handlingFactor[PlayerInit.instance.carID] * (Movement.instance.speedLevel * 0.004f + 0.001f);

		// |currTurn| / handling runs from 0 when going straight to 1 at full turn, so smoke alpha
		// tracks turn strength, sound volume stays at or below zero until the turn passes 30%, and
		// pitch spans 0.9 to 1.1.
		SkidSmokeLB.startColor = Colors.GetColor(2, Mathf.Abs(currTurn) / handling);
		SkidSmokeRB.startColor = Colors.GetColor(2, Mathf.Abs(currTurn) / handling);
		turnSound.volume = Mathf.Abs(currTurn) / handling - 0.3f;
		turnSound.pitch = Mathf.Abs(currTurn) / handling * 0.2f + 0.9f;

		// Smoke and sound are updated before this gate, so they run during the countdown while
		// steering waits for the timer to reach 3.
		if (PlayerInit.instance.timer < 3f)
		{
			return;
		}
		if (isTilt)
		{
			tilt = Input.acceleration.x * tiltSens;
			tilt = Mathf.Clamp(tilt, -1f, 1f);
			// Negative tilt steers left, positive tilt steers right; a tilt of exactly 0, a recent
			// bump or reaching an edge falls through to NoTurnTilt.
			if (tilt < 0 && Mathf.Abs(zeroRot) < 1f && currX > minX)
			{
				TurnLeftTilt();
			}
			else if (tilt > 0 && Mathf.Abs(zeroRot) < 1f && currX < maxX)
			{
				TurnRightTilt();
			}
			else
			{
				NoTurnTilt();
			}
		}
		else if (buttonL && Mathf.Abs(zeroRot) < 1f && currX > minX)
		{
			TurnLeft();
		}
		else if (buttonR && Mathf.Abs(zeroRot) < 1f && currX < maxX)
		{
			TurnRight();
		}
		else
		{
			NoTurn();
		}
		// Going past an edge bounces the car inward, clamps it and zeroes currTurn, so only the
		// zeroRot kick from BumpRight/BumpLeft remains; sparks and sound play even when the bump
		// itself returns early because the player is dead.
		if (currX < minX)
		{
			BumpRight();
			currX = minX;
			currTurn = 0f;
			SparksL.Play();
			BamL.Play();
			crashSound.pitch = UnityEngine.Random.Range(0.7f, 1.3f);
			crashSound.Play();
		}
		else if (currX > maxX)
		{
			BumpLeft();
			currX = maxX;
			currTurn = 0f;
			SparksR.Play();
			BamR.Play();
			crashSound.pitch = UnityEngine.Random.Range(0.7f, 1.3f);
			crashSound.Play();
		}
		// Translate moves by the change in currX since the last step, so currX stays the lateral
		// offset from a start value of 2.
		transform.Translate(Vector3.right * (currX - prevX));
		prevX = currX;
		car.localEulerAngles = currRot;
		// The bump yaw fades by a fixed fraction each step; steering comes back once it is under
		// 1.
		zeroRot = Mathf.LerpAngle(zeroRot, 0f, rotationSpeed * 0.01f);
		// Friction climbs back 0.15% of the gap per step; while it is more than 2 below the
		// default, each wheel lays a mark whose strength is 1 − f / (default − 1), for example
		// default 10 and f 4 give about 0.56.
		frictionFactor = Mathf.Lerp(frictionFactor, defaultFrictionFactor, 0.0015f);
		if (frictionFactor < defaultFrictionFactor - 2f)
		{
			// Mark points sit 0.45 to each side of the axle and 0.4 forward, flattened onto y = 0.
			skidPos = wheelsB.position - car.right * 0.45f + car.forward * 0.4f;
			skidPos.y = 0f;
			skidIndexLB = Skidmark.AddSkidMark(skidPos, Vector3.up, 1f - frictionFactor / (defaultFrictionFactor - 1f), skidIndexLB);
			skidPos = wheelsB.position + car.right * 0.45f + car.forward * 0.4f;
			skidPos.y = 0f;
			skidIndexRB = Skidmark.AddSkidMark(skidPos, Vector3.up, 1f - frictionFactor / (defaultFrictionFactor - 1f), skidIndexRB);
			skidPos = wheelsF.position - car.right * 0.45f + car.forward * 0.4f;
			skidPos.y = 0f;
			skidIndexLF = Skidmark.AddSkidMark(skidPos, Vector3.up, 1f - frictionFactor / (defaultFrictionFactor - 1f), skidIndexLF);
			skidPos = wheelsF.position + car.right * 0.45f + car.forward * 0.4f;
			skidPos.y = 0f;
			skidIndexRF = Skidmark.AddSkidMark(skidPos, Vector3.up, 1f - frictionFactor / (defaultFrictionFactor - 1f), skidIndexRF);
		}
		else if (frictionFactor != defaultFrictionFactor)
		{
			frictionFactor = defaultFrictionFactor;
			GameEvents.OnOilEnd();
		}
	}

	public void SetFrictionFactor(float friction)
	{
		frictionFactor = friction;
	}

	/// <summary>
	/// Recoils toward the left: with currTurn 0.05, zeroRot becomes −7.5 and currTurn becomes
	/// −0.0465, and the bump-free timer in Stats restarts. BumpRight is the mirror image.
	/// </summary>
	private void BumpLeft()
	{
		if (Stats.instance.isDead)
		{
			return;
		}
		zeroRot = -currTurn * 50f - 5f;
		currTurn = -0.33f * currTurn - 0.03f;
		Stats.instance.noBumpTimeCounter = 0f;
	}

	private void BumpRight()
	{
		if (Stats.instance.isDead)
		{
			return;
		}
		zeroRot = -currTurn * 50f + 5f;
		currTurn = -0.33f * currTurn + 0.03f;
		Stats.instance.noBumpTimeCounter = 0f;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (Stats.instance.isDead)
		{
			return;
		}
		// The bounce direction opposes currTurn, so a hit while moving straight (currTurn exactly
		// 0) does not bounce. Blockade is ignored during nitro, Car is ignored with super shield
		// and loses its sparks during nitro, and BlockadeLong and CarArmored always bounce with
		// sparks.
		if (other.tag == "Blockade" && !PickUps.instance.IsNitroActive())
		{
			if (currTurn < 0f)
			{
				BumpRight();
			}
			else if (currTurn > 0f)
			{
				BumpLeft();
			}
		}
		else if (other.tag == "BlockadeLong")
		{
			if (currTurn < 0f)
			{
				BumpRight();
				SparksL.Play();
				BamL.Play();
			}
			else if (currTurn > 0f)
			{
				BumpLeft();
				SparksR.Play();
				BamR.Play();
			}
		}
		else if (other.tag == "Car" && !PickUps.instance.IsSuperShieldActive())
		{
			if (currTurn < 0f)
			{
				BumpRight();
				if (!PickUps.instance.IsNitroActive())
				{
					SparksL.Play();
					BamL.Play();
				}
			}
			else if (currTurn > 0f)
			{
				BumpLeft();
				if (!PickUps.instance.IsNitroActive())
				{
					SparksR.Play();
					BamR.Play();
				}
			}
		}
		else if (other.tag == "CarArmored")
		{
			if (currTurn < 0f)
			{
				BumpRight();
				SparksL.Play();
				BamL.Play();
			}
			else if (currTurn > 0f)
			{
				BumpLeft();
				SparksR.Play();
				BamR.Play();
			}
		}
		// The crash sound plays for both blockade tags even when nitro skipped the Blockade
		// bounce.
		if (other.tag == "Blockade" || other.tag == "BlockadeLong")
		{
			crashSound.pitch = UnityEngine.Random.Range(0.7f, 1.3f);
			crashSound.Play();
		}
	}

	private void OnCollisionEnter(Collision coll)
	{
		if (Stats.instance.isDead)
		{
			return;
		}
		// Solid collisions with blockade tags go through the same trigger logic.
		if (coll.collider.tag == "BlockadeLong" || coll.collider.tag == "Blockade")
		{
			OnTriggerEnter(coll.collider);
		}
	}

	private void TurnLeft()
	{
		// currTurn moves toward −handling by 0.075 × friction × 0.01 per step; with friction 10
		// that is 0.0075, so about 9 steps from 0 to −0.066, and lower friction makes the turn
		// slower. The x lean uses +maxRot.x in both directions.
		currTurn = Mathf.MoveTowards(currTurn, -handling, 0.075f * frictionFactor * 0.01f);
		currX += currTurn;
		currRot.y = Mathf.LerpAngle(car.localEulerAngles.y, -maxRot.y, rotationSpeed * 0.01f);
		currRot.z = Mathf.LerpAngle(car.localEulerAngles.z, -maxRot.z, rotationSpeed * 0.01f);
		currRot.x = Mathf.LerpAngle(car.localEulerAngles.x, maxRot.x, rotationSpeed * 0.01f);
	}

	private void TurnLeftTilt()
	{
		// tilt is negative here, so the target turn and the y/z lean scale with how far the device
		// is tilted; the −maxRot.x × tilt term gives the same positive x lean as TurnLeft.
		currTurn = Mathf.MoveTowards(currTurn, tilt * handling, 0.075f * frictionFactor * 0.01f);
		currX += currTurn;
		currRot.y = Mathf.LerpAngle(car.localEulerAngles.y, maxRot.y * tilt, rotationSpeed * 0.01f);
		currRot.z = Mathf.LerpAngle(car.localEulerAngles.z, maxRot.z * tilt, rotationSpeed * 0.01f);
		currRot.x = Mathf.LerpAngle(car.localEulerAngles.x, -maxRot.x * tilt, rotationSpeed * 0.01f);
	}

	private void TurnRight()
	{
		currTurn = Mathf.MoveTowards(currTurn, handling, 0.075f * frictionFactor * 0.01f);
		currX += currTurn;
		currRot.y = Mathf.LerpAngle(car.localEulerAngles.y, maxRot.y, rotationSpeed * 0.01f);
		currRot.z = Mathf.LerpAngle(car.localEulerAngles.z, maxRot.z, rotationSpeed * 0.01f);
		currRot.x = Mathf.LerpAngle(car.localEulerAngles.x, maxRot.x, rotationSpeed * 0.01f);
	}

	private void TurnRightTilt()
	{
		currTurn = Mathf.MoveTowards(currTurn, tilt * handling, 0.075f * frictionFactor * 0.01f);
		currX += currTurn;
		currRot.y = Mathf.LerpAngle(car.localEulerAngles.y, maxRot.y * tilt, rotationSpeed * 0.01f);
		currRot.z = Mathf.LerpAngle(car.localEulerAngles.z, maxRot.z * tilt, rotationSpeed * 0.01f);
		currRot.x = Mathf.LerpAngle(car.localEulerAngles.x, maxRot.x * tilt, rotationSpeed * 0.01f);
	}

	private void NoTurn()
	{
		// A held button that is blocked by an edge or a bump only eases the turn out; with no
		// button held, the car drifts toward the nearest even currX.
		if (buttonL || buttonR)
		{
			targetX = 0f;
		}
		else
		{
			// Example: currX 2.6 gives 12.6 % 2 = 0.6, so targetX is −0.6 and the car drifts back
			// to 2; currX 3.4 gives 1.4, so targetX is 0.6 and the car drifts toward 4.
			targetX = (currX + 10f) % 2f;
			if (targetX < 1f)
			{
				targetX = -targetX;
			}
			else
			{
				targetX = 2f - targetX;
			}
			// This adds some yaw in the drift direction.
			zeroRot += 0.1f * targetX;
		}
		// The lateral step eases toward 0.007 × targetX at a rate set by friction.
		currTurn = Mathf.Lerp(currTurn, 0.007f * targetX, frictionFactor * 0.01f);
		currX += currTurn;
		currRot.y = Mathf.LerpAngle(car.localEulerAngles.y, zeroRot + targetX, 1.5f * rotationSpeed * 0.01f);
		currRot.z = Mathf.LerpAngle(car.localEulerAngles.z, 0.3f * zeroRot, 1.5f * rotationSpeed * 0.01f);
		currRot.x = Mathf.LerpAngle(car.localEulerAngles.x, 0.02f * Mathf.Abs(zeroRot), 1.5f * rotationSpeed * 0.01f);
	}

	private void NoTurnTilt()
	{
		// With tilt steering there is no drift toward even positions; the turn only eases toward
		// zero.
		targetX = 0f;
		
		currTurn = Mathf.Lerp(currTurn, 0.0075f * targetX, frictionFactor * 0.01f);
		currX += currTurn;
		currRot.y = Mathf.LerpAngle(car.localEulerAngles.y, zeroRot + targetX, 1.5f * rotationSpeed * 0.01f);
		currRot.z = Mathf.LerpAngle(car.localEulerAngles.z, 0.3f * zeroRot, 1.5f * rotationSpeed * 0.01f);
		currRot.x = Mathf.LerpAngle(car.localEulerAngles.x, 0.02f * Mathf.Abs(zeroRot), 1.5f * rotationSpeed * 0.01f);
	}

	/// <summary>
	/// The held state is kept until it is set again and is read on every FixedUpdate.
	/// </summary>
	public void SetButtonL(bool state)
	{
		buttonL = state;
	}

	public void SetButtonR(bool state)
	{
		buttonR = state;
	}
}

/*
 * Runs the player's timed power-ups (nitro shield, magnet, slow motion), oil slicks, and coin and
 * revive pickups. Each Start method sets a countdown to its duration, plays effects and raises a
 * GameEvents notice. Update then counts every active timer down each frame, easing sound volume,
 * camera field of view and car speed, and calls the matching End method when the timer reaches
 * zero. The End methods also run when GameEvents.PlayerDeath fires. Other scripts reach the
 * component through the static instance set in Awake and poll the Is...Active methods. The coin
 * methods pass score and coins to Stats with an upgrade-based bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickUps : MonoBehaviour {
	
	public static PickUps instance;
	
	public GameObject coin, oil, nitro, revive, magnet, gem;
	
	public float nitroDuration, nitroTimer;
	public ParticleSystem nitroParticle;
	public GameObject shieldParticle;
	public ParticleSystem nitroParticleSuper;
	public GameObject shieldParticleSuper;
	public ParticleSystem shieldHUDParticle;
	public List<GameObject> HUDOilSplatters;
	
	public float magnetDuration, magnetTimer;
	public ParticleSystem magnetParticle;
	public ParticleSystem magnetHUDParticle;
	
	public float slowmoDuration, slowmoSlow, slowmoTimer, speedUpTimer;
	public ParticleSystem slowmoParticle;
	public ParticleSystem reviveHUDParticle;
	public ParticleSystem gemParticle;
	
	public float coinPitch = 1;
	public AudioSource shieldSound;
	public AudioSource magnetSound;
	public AudioSource slowmoSound;
	public AudioSource reviveSound;
	public AudioSource oilSound;
	public AudioSource speedSound;
	
	public List<AudioClip> oilClips;
	
	public AudioSource removeOilSound;
	
	public float coinTimer;
	
	public int[] slots = new int[] {-1, -1};
	
	public int nitroAmount;
	public int slowmoAmount;
	public int removeOilAmount;
	public int scoreMultiAmount;
	public int magnetAmount;
	/// <summary>
	/// defaultFov is the baseline every field-of-view ease returns to. A slowmoSpeed of zero means
	/// no pre-slowmo speed is saved.
	/// </summary>
	float defaultFov, coinBonus, slowmoSpeed;
	
	bool superShield;
	
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		GameEvents.PlayerDeath += OnPlayerDeath;
		defaultFov = Camera.main.fieldOfView;
		// Each upgrade level adds 0.1 coin per coin collected, so level 3 gives 1.3 coins for each
		// single coin.
		coinBonus = PlayerPrefs.GetInt ("upgradeLevel0", 0) * 0.1f;
		nitroDuration += PlayerPrefs.GetInt ("upgradeLevel2", 0) * 1.0f;
		magnetDuration += PlayerPrefs.GetInt ("upgradeLevel3", 0) * 1.0f;
		// Slow motion subtracts 2 speed units plus 2 per level, so level 2 takes 6 off the saved
		// speed.
		slowmoSlow = 2 + PlayerPrefs.GetInt ("upgradeLevel4", 0) * 2.0f;
		
		nitroAmount = PlayerPrefs.GetInt ("nitroAmount", 0);
		slowmoAmount = PlayerPrefs.GetInt ("slowmoAmount", 0);
	}
	
	void OnDestroy() {
		GameEvents.PlayerDeath -= OnPlayerDeath;
	}
	
	// Update is called once per frame
	void Update () {
		// GetCoin sets coinTimer to 1, so the rising pickup pitch resets once a full second passes
		// without a coin.
		coinTimer = Mathf.MoveTowards (coinTimer, 0, Time.deltaTime);
		if (coinTimer == 0) {
			coinPitch = 1;
		}
		if (nitroTimer > 0) {
			// While more than 2 seconds remain, the sound fades in and the view widens. In the
			// last 2 seconds both ease back and the shield visuals stop before the timer ends.
			if (nitroTimer > 2) {
				shieldSound.volume = Mathf.MoveTowards (shieldSound.volume, 1, Time.deltaTime);
				// Only during the first second the shield grows from half to full size: with 0.5 s
				// elapsed the scale is 0.5 + 0.25 = 0.75.
				if (nitroTimer > nitroDuration - 1) {
					Transform superTrans = shieldParticleSuper.transform;
					Vector3 scale = Vector3.one * (0.5f + (nitroDuration - nitroTimer) * 0.5f);
					shieldParticle.transform.localScale = scale;
					superTrans.localScale = scale;
				}
				// Lerp by a fraction of deltaTime approaches the target gradually each frame and
				// does not land on it exactly.
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov + 7.5f, 1.5f * Time.deltaTime);
			} else {
				shieldSound.volume = Mathf.MoveTowards (shieldSound.volume, 0, Time.deltaTime);
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov , 2.5f * Time.deltaTime);
				if (nitroParticle != null && nitroParticle.isPlaying) {
					shieldParticle.SetActive (false);
					nitroParticle.Stop ();
				}
				if (nitroParticleSuper != null && nitroParticleSuper.isPlaying) {
					shieldParticleSuper.SetActive (false);
					nitroParticleSuper.Stop ();
				}
			}
			// NitroEnd runs on the frame the timer crosses zero and then leaves it at exactly 0,
			// which stops this branch.
			nitroTimer -= Time.deltaTime;
			if (nitroTimer <= 0) {
				NitroEnd ();
			}
		}
		if (magnetTimer > 0) {
			if (magnetTimer > 1) {
				magnetSound.volume = Mathf.MoveTowards (magnetSound.volume, 1, Time.deltaTime);
			} else {
				magnetSound.volume = Mathf.MoveTowards (magnetSound.volume, 0, Time.deltaTime);
			}
			magnetTimer -= Time.deltaTime;
			if (magnetTimer <= 0) {
				MagnetEnd ();
			}
		}
		if (slowmoTimer > 0) {
			if (slowmoTimer > 1.5f) {
				// Speed is reassigned every frame while more than 1.5 s remain, so it stays at the
				// saved speed minus slowmoSlow. After that it eases back toward the saved speed.
				Movement.instance.speed = slowmoSpeed - slowmoSlow;
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov - 5 , 2.5f * Time.deltaTime);
			} else {
				Movement.instance.speed = Mathf.Lerp (Movement.instance.speed, slowmoSpeed, 2.5f * Time.deltaTime);
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov , 2.5f * Time.deltaTime);
				if (slowmoParticle != null && slowmoParticle.isPlaying) {
					slowmoParticle.Stop ();
				}
			}
			slowmoTimer -= Time.deltaTime;
			if (slowmoTimer <= 0) {
				SlowmoEnd ();
			}
		}
		if (speedUpTimer > 0) {
			// Above 2 seconds the view widens toward 17.5 degrees over the default, and after that
			// it eases back.
			if (speedUpTimer > 2) {
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov + 17.5f , 1 * Time.deltaTime);
			} else {
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov , 3 * Time.deltaTime);
			}
			speedUpTimer -= Time.deltaTime;
		}
	}
	
	void OnPlayerDeath() {
		// Any exception from the End calls is swallowed, so this death handler itself never
		// throws.
		try{
			if (nitroTimer > 0) {
				NitroEnd ();
			}
			if (magnetTimer > 0) {
				MagnetEnd ();
			}
			if (slowmoTimer > 0) {
				SlowmoEnd ();
			}
		}catch(System.Exception){
		}
	}

	/// <summary>
	/// Restarting refills the timer to the full duration. Whichever shield variant is not requested
	/// is stopped, so only one set of shield visuals plays.
	/// </summary>
	public void NitroStart (bool super = false) {
		superShield = super;
		Stats.instance.shieldStartCounter ++;
		nitroTimer = nitroDuration;
		if (super) {
			if (nitroParticle != null && nitroParticle.isPlaying) {
				shieldParticle.SetActive (false);
				nitroParticle.Stop ();
			}
			shieldParticleSuper.SetActive (true);
			nitroParticleSuper.Play ();
		} else {
			if (nitroParticleSuper != null && nitroParticleSuper.isPlaying) {
				shieldParticleSuper.SetActive (false);
				nitroParticleSuper.Stop ();
			}
			shieldParticle.SetActive (true);
			nitroParticle.Play ();
		}

		GameEvents.OnNitroStart();
	}

	/// <summary>
	/// Safe to call more than once: particles are only stopped if playing, and the timer, volume
	/// and super flag are simply zeroed.
	/// </summary>
	public void NitroEnd () {
		if (nitroParticle != null && nitroParticle.isPlaying) {
			shieldParticle.SetActive (false);
			nitroParticle.Stop ();
		}
		if (nitroParticleSuper != null && nitroParticleSuper.isPlaying) {
			shieldParticleSuper.SetActive (false);
			nitroParticleSuper.Stop ();
		}
		superShield = false;
		shieldSound.volume = 0;
		nitroTimer = 0;

		GameEvents.OnNitroEnd();
	}
	
	public void MagnetStart () {
		Stats.instance.magnetStartCounter ++;
		magnetTimer = magnetDuration;
		magnetParticle.Play ();

		GameEvents.OnMagnetStart();
	}
	
	public void MagnetEnd () {
		if (magnetParticle != null && magnetParticle.isPlaying) {
			magnetParticle.Stop ();
		}
		magnetSound.volume = 0;
		magnetTimer = 0;

		GameEvents.OnMagnetEnd ();
	}
	
	public void SlowmoStart () {
		slowmoSound.Play();
		Stats.instance.slowmoStartCounter ++;
		slowmoTimer = slowmoDuration;
		slowmoParticle.Play ();
		// The speed is captured only when none is saved, so a restart during slow motion keeps the
		// original speed rather than the already slowed one.
		if (slowmoSpeed == 0)
			slowmoSpeed = Movement.instance.speed;

		GameEvents.OnSlowmoStart();
	}
	
	public void SlowmoEnd () {
		if (slowmoParticle != null && slowmoParticle.isPlaying) {
			slowmoParticle.Stop ();
			// Once the player is dead, live particles are also cleared instead of being left to
			// fade.
			if (Stats.instance.isDead) {
				slowmoParticle.Clear ();
			}
		}
		slowmoSound.Stop();
		slowmoTimer = 0;
		// Restores the saved speed and zeroes it, so the next SlowmoStart captures a fresh speed.
		if (slowmoSpeed != 0) {
			Movement.instance.speed = slowmoSpeed;
			slowmoSpeed = 0;
		}

		GameEvents.OnSlowmoEnd();

	}
	
	/// <summary>
	/// Puts the car's friction back to the default that OilStart replaced.
	/// </summary>
	public void OilStop () {
		Controls.instance.SetFrictionFactor(Controls.instance.defaultFrictionFactor);
		removeOilSound.Play ();

		GameEvents.OnOilEnd ();
	}
	
	public void OilStart () {
		Stats.instance.oilStartCounter ++;
		// Friction is set from the current car's entry in CarStats.oilFactor.
		Controls.instance.SetFrictionFactor(CarStats.oilFactor[PlayerInit.instance.carID]);
		// HUD splatters appear only while removeOilAmount is zero.
		if (removeOilAmount == 0) {
		int rand = Random.Range (0, HUDOilSplatters.Count);
			
			// Splatters already shown are switched off and on again, which re-enables them.
			for (int i = 0; i < HUDOilSplatters.Count; i ++) {
				if(HUDOilSplatters[i].activeSelf) {
					HUDOilSplatters[i].SetActive(false);
					HUDOilSplatters[i].SetActive(true);
				}
			}
			// Starting at a random index and wrapping around, the first hidden splatter is shown.
			// With 4 splatters and rand 2 the order checked is 2, 3, 0, 1. If all are visible,
			// none is added.
			for (int i = 0; i < HUDOilSplatters.Count; i ++) {
				if(!HUDOilSplatters[(rand + i) % HUDOilSplatters.Count].activeSelf) {
					HUDOilSplatters[(rand + i) % HUDOilSplatters.Count].SetActive(true);
					break;
				}
			}
		}
		int randClip = Random.Range (0, oilClips.Count);
		oilSound.clip = oilClips[randClip];
		oilSound.Play ();
		
		GameEvents.OnOilStart ();

	}
	
	public bool IsNitroActive(){
		return nitroTimer > 0;
	}

	/// <summary>
	/// The super flag counts only while nitro is running.
	/// </summary>
	public bool IsSuperShieldActive(){
		return nitroTimer > 0 && superShield;
	}
	
	public bool IsMagnetActive(){
		return magnetTimer > 0;
	}
	
	public bool IsSlowmoActive(){
		return slowmoTimer > 0;
	}
	
	public void GetCoin () {
		coinTimer = 1;
		// Each quick coin raises the pitch by 0.02 up to 1.2, so the tenth coin in a chain reaches
		// the cap. With the magnet active the pitch stays at 1.
		coinPitch += 0.02f;
		if (coinPitch > 1.2f) {
			coinPitch = 1.2f;
		}
		if (IsMagnetActive ()) {
			coinPitch = 1;
		}
		Stats.instance.AddScore (10);
		Stats.instance.AddCoins (1 + coinBonus);
		Stats.instance.coinsCounter ++;
	}
	
	/// <summary>
	/// Adds a batch of coins with the same bonus rate. A batch of exactly 10 also counts as a gem:
	/// with a bonus of 0.2 it gives 100 score and 12 coins.
	/// </summary>
	public void GetCoin (int coin) {
		Stats.instance.AddScore (10 * coin);
		Stats.instance.AddCoins (coin + coin * coinBonus);
		Stats.instance.coinsCounter += coin;
		if (coin == 10) {
			gemParticle.Play ();
			Stats.instance.gemsCounter ++;
		}
	}
	
	public void GetRevive () {
		reviveSound.Play ();
		Stats.instance.AddRevive (1);
	}
}

/*
 * Fills a coin-rush meter from collected coins and fires coin-rush mode when it is full. Update
 * drains the points, mirrors them into the slider and the bar particle size, and fades the flash
 * and explosion sprites. AddPoints adds points unless nitro, death or a special is active. At 150
 * points it calls AdrenalineStart, which resets the meter, starts the track's coin rush, plays
 * effects and raises the game event. In tutorial mode each pickup adds a fixed 20, and the bar
 * appears only once tutCounter reaches 2.
 */
using UnityEngine;

public class Adrenaline : MonoBehaviour {

	public static Adrenaline instance;
	public UISlider bar;
	public const int coinTracks = 4;
	public ParticleSystem barParticle;
	public UISlicedSprite flashSprite;
	public UISprite explosionSprite;
	public ParticleSystem explosionParticle;
	public ParticleSystem textParticle;
	public bool isTutorial;
	public float currPoints = 0;
	public const float maxPoints = 150;
	public int counter;

	private void Awake()
	{
		instance = this;
	}

	void Update () {
		// Drains 2 points per second, so a full 150-point bar empties in 75 seconds, but only
		// while currX is above -0.5 and no nitro or special is running.
		if(Controls.instance.currX > -0.5f && !PickUps.instance.IsNitroActive() && !SpecialsManager.instance.IsSpecialRunning()) currPoints = Mathf.MoveTowards(currPoints, 0, 2 * Time.deltaTime);
		bar.sliderValue = currPoints / maxPoints;

		// Particle size scales from 0.05 when empty to 0.1 when full; 75 points gives 0.075.
		barParticle.startSize = 0.05f + 0.05f * currPoints / maxPoints;

		if (currPoints == 0) {
			barParticle.Stop();
		}

		if (Stats.instance.isDead)
		{
			barParticle.Stop();
			barParticle.Clear();
		}

		if(isTutorial)
		{
			if (!bar.gameObject.activeSelf && TutTrackBuilder.instance.tutCounter == 2) {
				bar.gameObject.SetActive(true);
			}
			// Returning here means the sprite fades and the hiding of the bar during specials
			// never run in the tutorial.
			return;
		}

		flashSprite.alpha = Mathf.MoveTowards(flashSprite.alpha, 0, Time.deltaTime);

		// Snapping below 0.2 ends a full flash after about 0.8 seconds instead of 1.
		if (flashSprite.alpha < 0.2f)
		{
			flashSprite.alpha = 0;
		}

		// Fades at 0.1 per second, so the explosion set to 1 in AdrenalineStart lasts about 10
		// seconds.
		explosionSprite.alpha = Mathf.MoveTowards(explosionSprite.alpha, 0, 0.1f * Time.deltaTime);
		
		bar.gameObject.SetActive(!SpecialsManager.instance.IsSpecialRunning());
	}
	
	public void AddPoints(float val)
	{
		if (PickUps.instance.IsNitroActive() || Stats.instance.isDead || SpecialsManager.instance.IsSpecialRunning())
		{
			return;
		}

		if (isTutorial) {
			currPoints += 20;
		}
		else {
			// The saved boost multiplies the gain, so val 10 with coinRushBoost 0.5 adds 15.
			currPoints += val + PlayerPrefs.GetFloat("coinRushBoost", 0) * val;
		}

		bar.sliderValue = currPoints / maxPoints;
		// This bump lasts one frame, because Update sets startSize from the points again.
		barParticle.startSize += 0.02f;
		barParticle.Emit(5);
		barParticle.Play();

		// Any overshoot past 150 is lost, since AdrenalineStart sets the points back to 0.
		if (currPoints >= maxPoints)
		{
			AdrenalineStart();
		}

	}

	public void AdrenalineStart()
	{
		currPoints = 0;
		counter = 5;

		TrackBuilder.instance.AdrenalineInit();
		explosionSprite.alpha = 1;
		barParticle.Stop();
		barParticle.Clear();
		textParticle.Play();
		explosionParticle.Play();
		audio.Play();

		FlurryAndroid.logEvent("CoinRush");

        GameEvents.OnAdrenalineStart();
	}
}
